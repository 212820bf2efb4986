using System;

namespace TormeRa.Common.Attributes
{
  /// <summary>
  /// The namespace repeats itself, so users need the doubled using path.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class SortCollectionAttribute : Attribute
  {
		/// <summary>
		/// Names the member the collection is sorted by. It is set only through the constructor.
		/// </summary>
		public SortCollectionAttribute(string sortField)
		{
			SortField = sortField;
		}

		public string SortField
		{
			get;
			private set;
		}
	}
}
