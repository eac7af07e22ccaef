using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Reads and writes the game's data files: a plist-style XML tree whose root is a dict.
/// dict, array, integer, real, string and true/false become Dictionary&lt;string,object&gt;,
/// List&lt;object&gt;, int, float, string and bool. The files are plain XML: the encryption flags
/// are accepted and nothing is encrypted.
/// </summary>
public class XmlParser
{
	private	static	XmlParser	m_globalRef		= null;

	public static XmlParser SharedInstance()
	{
		if( null == m_globalRef )
		{
			m_globalRef		= new XmlParser();
		}
		return m_globalRef;
	}

	#region Load
	/// <summary>
	/// Loads a file written at run time, e.g. persistentDataPath + "/ScoreHistory.txt"; false when it
	/// is missing or unreadable.
	/// </summary>
	public bool loadFromPathFromNonResourceFolder( string fullPath, ref Dictionary<string,object> copyToHash, bool needsDecryption )
	{
		if ( !File.Exists( fullPath ) )
		{
			return false;
		}

		try
		{
			copyToHash		= Parse( File.ReadAllText( fullPath ) );
		}
		catch ( Exception e )
		{
			Debug.LogWarning( "Could not read " + fullPath + ": " + e.Message );
			return false;
		}
		return null != copyToHash;
	}

	/// <summary>
	/// Loads a bundled file from Resources: the argument is a full path or a file name, and only the
	/// file name without extension is used, e.g. ".../ScoreHistory.txt" loads "ScoreHistory".
	/// </summary>
	public bool loadFromResourceFolder( string pathOrName, ref Dictionary<string,object> copyToHash, bool needsDecryption )
	{
		TextAsset	asset	= Resources.Load<TextAsset>( Path.GetFileNameWithoutExtension( pathOrName ) );
		if ( null == asset )
		{
			Debug.LogWarning( "No bundled data file for " + pathOrName );
			return false;
		}

		copyToHash			= Parse( asset.text );
		return null != copyToHash;
	}

	private Dictionary<string,object> Parse( string text )
	{
		XmlDocument	doc		= new XmlDocument();
		doc.LoadXml( text );

		// The root dict is the first element inside <plist>.
		foreach ( XmlNode node in doc.DocumentElement.ChildNodes )
		{
			if ( node is XmlElement )
			{
				return ReadValue( (XmlElement)node ) as Dictionary<string,object>;
			}
		}
		return null;
	}

	private object ReadValue( XmlElement element )
	{
		switch ( element.Name )
		{
		case "dict":
			Dictionary<string,object>	dict	= new Dictionary<string,object>();
			string						key		= null;
			foreach ( XmlNode node in element.ChildNodes )
			{
				if ( !( node is XmlElement ) )
				{
					continue;
				}

				// Keys and values alternate: <key>Name</key><integer>1</integer>.
				if ( node.Name == "key" )
				{
					key			= node.InnerText;
				}
				else
				{
					dict[ key ]	= ReadValue( (XmlElement)node );
				}
			}
			return dict;

		case "array":
			List<object>	list	= new List<object>();
			foreach ( XmlNode node in element.ChildNodes )
			{
				if ( node is XmlElement )
				{
					list.Add( ReadValue( (XmlElement)node ) );
				}
			}
			return list;

		case "integer":
			return int.Parse( element.InnerText, CultureInfo.InvariantCulture );

		case "real":
			return float.Parse( element.InnerText, CultureInfo.InvariantCulture );

		case "true":
			return true;

		case "false":
			return false;

		default:
			return element.InnerText;
		}
	}
	#endregion

	#region Write
	/// <summary>
	/// Creates or overwrites the file. Ints, longs and enums are written as integer, floats and doubles
	/// as real, so each value reads back with the type it had.
	/// </summary>
	public void writeToDisk( string fullPath, Dictionary<string,object> sourceHash, bool needsEncryption )
	{
		XmlWriterSettings	settings	= new XmlWriterSettings();
		settings.Indent					= true;
		settings.IndentChars			= "\t";

		using ( XmlWriter writer = XmlWriter.Create( fullPath, settings ) )
		{
			writer.WriteStartElement( "plist" );
			writer.WriteAttributeString( "version", "1.0" );
			WriteValue( writer, sourceHash );
			writer.WriteEndElement();
		}
	}

	private void WriteValue( XmlWriter writer, object value )
	{
		if ( value is IDictionary )
		{
			writer.WriteStartElement( "dict" );
			foreach ( DictionaryEntry entry in (IDictionary)value )
			{
				writer.WriteElementString( "key", entry.Key.ToString() );
				WriteValue( writer, entry.Value );
			}
			writer.WriteEndElement();
		}
		else if ( value is string )
		{
			writer.WriteElementString( "string", (string)value );
		}
		else if ( value is IList )
		{
			writer.WriteStartElement( "array" );
			foreach ( object item in (IList)value )
			{
				WriteValue( writer, item );
			}
			writer.WriteEndElement();
		}
		else if ( value is bool )
		{
			writer.WriteElementString( (bool)value ? "true" : "false", null );
		}
		else if ( value is float || value is double )
		{
			writer.WriteElementString( "real", Convert.ToSingle( value ).ToString( "R", CultureInfo.InvariantCulture ) );
		}
		else
		{
			// int, long and enums.
			writer.WriteElementString( "integer", Convert.ToInt64( value ).ToString( CultureInfo.InvariantCulture ) );
		}
	}
	#endregion
}
