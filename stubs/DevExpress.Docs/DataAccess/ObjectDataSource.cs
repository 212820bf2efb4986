// Stand-in for DevExpress.DataAccess.ObjectBinding.ObjectDataSource: a report data source holding an object (or, at
// design time, its Type) and a data member; reports unwrap it when they read their rows.
using System.ComponentModel;

namespace DevExpress.DataAccess.ObjectBinding
{
    public class ObjectDataSource : Component, ISupportInitialize
    {
        public ObjectDataSource() { }
        public ObjectDataSource(IContainer container) { container?.Add(this); }

        public string Name { get; set; }
        /// <summary>The object (or list) the report reads; a Type (as designers set it) gives no rows.</summary>
        public object DataSource { get; set; }
        public string DataMember { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
