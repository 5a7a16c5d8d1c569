/*
 * A config class whose ParseData ignores the document it is given.
 */
using System.Xml;


using UEngine;
using BelraVex;

public class UEServerXmlInfo : UEXmlConfigBase
{

	// functions
	public UEServerXmlInfo() 
	{

	}

	protected override void ParseData(XmlDocument document)
	{
    }
}
