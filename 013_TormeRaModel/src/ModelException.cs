using System;

namespace TormeRa.Model
{

    /// <summary>
    /// The message is the entity's ToString, then " -&gt; ", then the text. A null entity leaves
    /// the prefix empty.
    /// </summary>
    public class ModelException : Exception
    {
        public ModelException(object entity, string message)
          : base(string.Format("{0} -> {1}", entity, message))
        {
        }
    }
}
