/*
 * Parses an XML string into tutorial entries keyed by each child element's "mode" attribute.
 * ModeTutorialConfig loads the document and wraps each child of the root in a
 * ModeTutorialConfigItem, which copies five attributes into read-only strings. Find returns the
 * entry for a mode, or null.
 */
using System.Collections.Generic;
using System.Xml;

public class ModeTutorialConfigItem
{
	private string strMode = string.Empty;

	private string strName = string.Empty;

	private string strHeadImage = string.Empty;

	private string strTip = string.Empty;

	private string strContentImage = string.Empty;

	public ModeTutorialConfigItem(XmlElement element)
	{
		// GetAttribute returns an empty string for a missing attribute, so absent fields stay
		// empty rather than null.
		this.strMode = element.GetAttribute("mode");
		this.strName = element.GetAttribute("name");
		this.strHeadImage = element.GetAttribute("headImage");
		this.strTip = element.GetAttribute("tip");
		this.strContentImage = element.GetAttribute("ContentImage");
	}

	public ModeTutorialConfigItem()
	{
	}

	public string Mode
	{
		get
		{
			return this.strMode;
		}
	}

	public string SName
	{
		get
		{
			return this.strName;
		}
	}

	public string HeadImage
	{
		get
		{
			return this.strHeadImage;
		}
	}

	public string Tip
	{
		get
		{
			return this.strTip;
		}
	}

	public string ContentImage
	{
		get
		{
			return this.strContentImage;
		}
	}
}

public class ModeTutorialConfig
{
	public Dictionary<string, ModeTutorialConfigItem> dic = new Dictionary<string, ModeTutorialConfigItem>();

	public ModeTutorialConfig(string xml)
	{
		XmlDocument xmlDocument = new XmlDocument();
		// With a null resolver, LoadXml does not fetch external DTDs or entities.
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(xml);
		XmlElement documentElement = xmlDocument.DocumentElement;
		foreach (XmlNode xmlNode in documentElement.ChildNodes)
		{
			XmlElement xmlElement = xmlNode as XmlElement;
			// Dictionary.Add throws ArgumentException when two elements share a mode value.
			this.dic.Add(xmlElement.GetAttribute("mode"), new ModeTutorialConfigItem(xmlElement));
		}
	}

	public ModeTutorialConfigItem Find(string name)
	{
		if (this.dic.ContainsKey(name))
		{
			return this.dic[name];
		}
		return null;
	}
}
