/*
 * Gives a singleton a serialized XML text asset and imports its contents into itself; Export does
 * nothing.
 */
using System.Xml.Serialization;
using UnityEngine;

/*======================================================================------
	XMLImportSingletonクラス.
------======================================================================*/
public abstract class XMLImportSingleton< T_TYPE > : Singleton< T_TYPE >,
													 EL_IXMLImport
	where T_TYPE : XMLImportSingleton< T_TYPE >
{
	public TextAsset XML;

	/// <summary>
	/// XML must be assigned, since its text is read directly.
	/// </summary>
	public void Import() { EL_XMLImportUtility.Import( this, XML.text ); }
	public void Export() { }
}
