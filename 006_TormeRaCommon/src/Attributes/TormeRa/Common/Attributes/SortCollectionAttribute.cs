/*
 * Defines a property-only attribute that holds one field name string. The private setter means the
 * value can be set only through the constructor.
 */
using System;

namespace TormeRa.Common.Attributes
{
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class SortCollectionAttribute : Attribute
  {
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
