/*
 * Defines an attribute usable on any element that stores one string, read back through
 * Description. The enums.cs members pair it with Description, sometimes with different text.
 */
using System;
using System.Linq;

namespace TormeRa.Common.Attributes
{
  [AttributeUsage(AttributeTargets.All)]
	public sealed class XmlDescriptionAttribute : Attribute
	{
		private string _description;

		public string Description
		{
			get { return _description; }
		}

		public XmlDescriptionAttribute(string description)
		{
			_description = description;
		}
	}
}
