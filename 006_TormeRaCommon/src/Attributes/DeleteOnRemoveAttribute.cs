/*
 * Declares a marker attribute for properties only; it takes no arguments and carries no data.
 */
using System;

namespace TormeRa.Common.Attributes
{
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class DeleteOnRemoveAttribute : Attribute
  {
    public DeleteOnRemoveAttribute()
    {
    }
  }
}
