/*
 * Fills an object's public instance fields from an XML string, one XmlSerializer per child element
 * of the root whose name matches a field.
 */
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;

/*
	@brief XML取り込みの補助クラス
*/
public static class EL_XMLImportUtility
{
	//! @brief XMLのルート直下の要素を、同じ名前の公開フィールドへ読み込みます
	//! @note <Stages><List><Stage>..</Stage></List></Stages> なら List フィールドに Stage の配列が入る
	public static void Import(object iObject, string iXML) //{{{
	{
		XElement root = XElement.Parse(iXML);

		foreach (XElement element in root.Elements()) {
			string name = element.Name.LocalName;
			// Elements with no matching public instance field are skipped without error.
			FieldInfo field = iObject.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
			if (field == null) {
				continue;
			}

			// The root attribute takes the element's own name, so the element deserializes as the
			// field's type.
			XmlSerializer serializer = new XmlSerializer(field.FieldType, new XmlRootAttribute(name));
			field.SetValue(iObject, serializer.Deserialize(element.CreateReader()));
		}
	} //}}}
	// ----
}
