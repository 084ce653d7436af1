using System.Collections.Generic;
using System.IO;
using System.Xml;

/// <summary>
/// A client data table read from XML: each element under the root element is one row, and its
/// attributes are the row's columns, e.g. &lt;data&gt;&lt;row heroId="1" heroName="1001"/&gt;&lt;/data&gt;.
/// </summary>
public class AlbenorXMLDoc
{
	private List<Dictionary<string, string>> _rows = new List<Dictionary<string, string>>();

	private AlbenorXMLDoc(XmlDocument xml)
	{
		foreach (XmlNode node in xml.DocumentElement.ChildNodes)
		{
			if (node.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			Dictionary<string, string> row = new Dictionary<string, string>();
			foreach (XmlAttribute column in node.Attributes)
			{
				row[column.Name] = column.Value;
			}
			_rows.Add(row);
		}
	}

	/// <summary>
	/// Rows in file order, each a map from column name to its text.
	/// </summary>
	public List<Dictionary<string, string>> Rows
	{
		get { return _rows; }
	}

	public static AlbenorXMLDoc LoadXML(Stream stream)
	{
		XmlDocument xml = new XmlDocument();
		xml.Load(stream);
		return new AlbenorXMLDoc(xml);
	}

	/// <summary>
	/// Reads the file path + fileName; path ends with a separator.
	/// </summary>
	public static AlbenorXMLDoc LoadXML(string path, string fileName)
	{
		using (FileStream stream = File.OpenRead(path + fileName))
		{
			return LoadXML(stream);
		}
	}
}
