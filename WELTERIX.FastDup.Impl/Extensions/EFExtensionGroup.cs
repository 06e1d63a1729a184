/*
 * Holds a named set of file extensions for matching files, plus a group type; the All type matches
 * every file. ParseExtensions splits text into tokens, and SetExtensions turns them into a
 * deduplicated list of dot-prefixed entries. The Contains methods, ContainsExtensionFor and
 * SameExtensions compare against that list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using WELTERIX.Common.Utils.EqualityComparers;
using WELTERIX.FastDup.Impl.FileSystem;
using WELTERIX.FastDup.Interfaces.Extensions;
using Microsoft.Practices.ObjectBuilder2;

namespace WELTERIX.FastDup.Impl.Extensions
{
	public class EFExtensionGroup : IEFExtensionGroup
	{
		#region Class constructor(s)

		public EFExtensionGroup()
		{
			Type = EFExtensionGroupType.Regular;
			Name = string.Empty;
			ExtensionList = new List<string>();
		}

		#endregion Class constructor(s)

		#region Properties

		/// <summary>
		/// XmlSerializer skips this property, so a deserialized group keeps the Regular type set by
		/// the constructor.
		/// </summary>
		[XmlIgnore]
		public EFExtensionGroupType Type { get; set; }
		public string Name { get; set; }
		public List<string> ExtensionList { get; set; }
		public IEnumerable<string> Extensions
		{
			get
			{
				return ExtensionList;
			}
		}

		#endregion Properties

		/// <summary>Parses the string of extensions and returns the array of extensions</summary>
		/// <param name="extensions">The extensions to parse</param>
		/// <returns>The extensions array</returns>
		public IEnumerable<string> ParseExtensions( string extensions )
		{
			if( string.IsNullOrWhiteSpace( extensions ) )
				return null;

			// Any run of characters other than whitespace, commas and semicolons is one token, so
			// "jpg, *.png;gif" yields jpg, *.png and gif.
			var matches = Regex.Matches( extensions, @"[^\s,;]+" );
			if( matches.Count == 0 )
				return null;

			var exts = new string[ matches.Count ];
			for( var i = 0; i < matches.Count; i++ )
				exts[ i ] = matches[ i ].Value;

			return exts;
		}

		public void SetExtensions( string extensions )
		{
			SetExtensions( ParseExtensions( extensions ) );
		}

		public void SetExtensions( IEnumerable<string> extensions )
		{
			ExtensionList.Clear();
			if( extensions == null )
				return;

			extensions.ForEach( ext =>
			{
				var e = ext.Trim();
				// Removes wildcards, so "*.jpg" becomes ".jpg" and a lone "*" becomes empty and is
				// skipped.
				e = e.Trim( '*' ).Trim();
				if( string.IsNullOrEmpty( e ) )
					return;

				// Adds a missing dot, so "jpg" becomes ".jpg"; a lone ".", which is what "*.*"
				// leaves, fails the length check below and is dropped.
				if( e[ 0 ] != '.' )
					e = '.' + e;

				if( e.Length <= 1 )
					return;

				ExtensionList.Add( e );
			} );

			// Replaces ExtensionList with a new deduplicated list instance.
			ExtensionList = ExtensionList.Distinct( new EqualityComparerString( true ) ).ToList();
		}

		public bool Contains( string extension )
		{
			return Extensions.Any( val => val.EqIs( extension ) );
		}

		public bool Contains( IEFExtensionGroup group )
		{
			var stringEqualityComparer = new EqualityComparerString( true );
			// All over an empty group is true, so every group contains an empty one.
			return group.Extensions.All( ext =>
			{
				return Extensions.Any( val => stringEqualityComparer.Equals( val, ext ) );
			} );
		}

		public void CopyTo( IEFExtensionGroup group )
		{
			// The cast throws InvalidCastException for any other implementation of the interface;
			// the list is copied so the two groups never share it.
			var target = (EFExtensionGroup)group;
			target.Type = Type;
			target.Name = Name;
			target.ExtensionList = new List<string>( ExtensionList );
		}

		public IEFExtensionGroup Clone()
		{
			var group = new EFExtensionGroup();
			CopyTo( group );
			return group;
		}

		public bool ContainsExtensionFor( EFFileInfo fileInfo )
		{
			if( Type == EFExtensionGroupType.All )
				return true;

			return Extensions.Any( ext => ext.EqIs( fileInfo.Extension ) );
		}


		/// <summary>returns <see langword="true" /> if extension groups are same</summary>
		/// <param name="group">the file extension group</param>
		/// <returns><see langword="true" /> if extension groups are same</returns>
		public bool SameExtensions( EFExtensionGroup group )
		{
			// Except uses default string equality, which is case-sensitive, so ".JPG" and ".jpg"
			// count as different here.
			if( ExtensionList.Count != group.ExtensionList.Count )
				return false;

			var exd1 = ExtensionList.Except( group.ExtensionList );
			if( exd1.Any() )
				return false;

			var exd2 = group.ExtensionList.Except( ExtensionList );
			if( exd2.Any() )
				return false;

			return true;
		}
	}
}
