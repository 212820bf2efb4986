/*
 * Reorders the properties an expandable object shows in a property grid. For each property,
 * GetProperties builds a PropertyOrderPair from its category, its PropertyOrder number and its
 * name. It sorts those pairs and passes the resulting name list to
 * PropertyDescriptorCollection.Sort. Sorting compares the category text first, then the order
 * number from low to high, then the name. For example, (A, X, 2), (A, Y, 1) and (DEFAULT_CATEGORY,
 * Z, 0) come out as Y, X, Z.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace TormeRa.Common.Attributes
{
	/// <summary>
	/// Returning true from GetPropertiesSupported is what makes the grid call GetProperties below,
	/// so the custom order takes effect.
	/// </summary>
	public class PropertySorter : ExpandableObjectConverter
	{
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Only properties that match the passed attribute filter are collected, so the sorted
			// name list covers exactly this collection.
			PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);
			var orderedProperties = new List<PropertyOrderPair>();
			foreach (PropertyDescriptor pd in pdc)
			{
				Attribute attribute = pd.Attributes[typeof(PropertyOrderAttribute)];
				Attribute catAttribute = pd.Attributes[typeof(CategoryAttribute)];

				if (attribute != null)
				{
					PropertyOrderAttribute poa = (PropertyOrderAttribute)attribute;

					if (catAttribute != null)
					{
						CategoryAttribute cat = (CategoryAttribute)catAttribute;
						orderedProperties.Add(new PropertyOrderPair(cat.Category, pd.Name, poa.Order));
					}
					else
					{
						// A property with an order number but no category is grouped under the
						// literal label DEFAULT_CATEGORY. That label is compared as text against
						// real category names.
						orderedProperties.Add(new PropertyOrderPair("DEFAULT_CATEGORY", pd.Name, poa.Order));
					}  
				}
				else
				{
					// A property without an order attribute gets order 0 under DEFAULT_CATEGORY.
					// It therefore sorts ahead of any positively numbered property in that group.
					orderedProperties.Add(new PropertyOrderPair("DEFAULT_CATEGORY", pd.Name, 0));
				}  
			}


			List<string> propertyNames = new List<string>();
			// List.Sort relies on PropertyOrderPair.CompareTo. The name list built next follows
			// that order.
			orderedProperties.Sort();
			orderedProperties.ForEach(x=>propertyNames.Add(x.Name));

			// Every property name is in the array, so the returned collection follows the computed
			// order completely.
			return pdc.Sort(propertyNames.ToArray());
		}

	}

	/// <summary>
	/// Holds one integer order number that is fixed at construction. GetProperties reads it through
	/// Order.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class PropertyOrderAttribute : Attribute
	{
		private int _order;

		public PropertyOrderAttribute(int order)
		{
			_order = order;
		}

		public int Order
		{
			get { return _order; }
		}  
	}

	// Class that defines a category and order pair (used for sorting)
	public class PropertyOrderPair: IComparable
	{	
		public int Order { get; set; }
		public string Category { get; set; }
		public string Name { get; set; }

		public PropertyOrderPair(string category, string name, int order)
		{
			this.Category = category;
			this.Order = order;
			this.Name = name;	
		}

		/// <summary>
		/// A null or foreign object compares as smaller, so this pair sorts after it.
		/// </summary>
		public int CompareTo(object obj)
		{
			PropertyOrderPair otherPair = obj as PropertyOrderPair;

			if (otherPair == null)
				return 1;

			// If the categories are different - sort by category
			if (otherPair.Category != this.Category)
				return String.Compare(this.Category, otherPair.Category);

			// else if the order numbers are different - sort by order number
			else if (otherPair.Order != this.Order)
				return (otherPair.Order > this.Order) ? -1 : 1;

			// else the order numbers are same, so sort them according to name
			return String.Compare(this.Name, otherPair.Name);
		}
	}
}
