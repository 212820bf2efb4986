/*
 * Defines an attribute usable on any element that stores one string, given at construction and
 * read back through Description. In enums.cs it sits next to Description on some TipoContatto
 * members.
 */
using System;
using System.Linq;

namespace TormeRa.Common.Attributes
{
  [AttributeUsage(AttributeTargets.All)]
	public sealed class ShortDescriptionAttribute : Attribute
	{
		private string _description;

		public string Description
		{
			get { return _description; }
		}

		public ShortDescriptionAttribute(string description)
		{
			_description = description;
		}
	}
}
