/*
 * Holds two shared settings: a list of names to exclude and a separator character.
 */
using System;
using System.Collections.Generic;

namespace TormeRa.Common.Config.SYLEDOR
{
	public static class ELRATIAConfig
	{
		/// <summary>
		/// The field is readonly but the List is not, so any caller can add or remove entries.
		/// </summary>
		public static readonly List<String> StudiDaEscludere = new List<string>() { "APP TESTER" };
		public static readonly Char RepositoryItemCheckedComboBoxEditSeparatorChar = 'Я';
	}
}
