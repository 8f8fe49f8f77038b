using System.Xml.Serialization;

/// <summary>
/// One challenge of the challenge graph: a task at a location, the object its hint points at and
/// the hint's text (keys for LocalText). It is open while the state variable named by open is set
/// (or none is named) and the one named by done is not.
/// </summary>
[XmlType("challenge")]
public class ChallengeNode
{
	private string m_name;
	private string m_location = string.Empty;
	private string m_objectName = string.Empty;
	private string m_hintKey = string.Empty;
	private string m_taskKey = string.Empty;

	[XmlAttribute("open")]
	public string m_openState = string.Empty;

	[XmlAttribute("done")]
	public string m_doneState = string.Empty;

	/// <summary>
	/// For the XML reader.
	/// </summary>
	public ChallengeNode()
	{
	}

	public ChallengeNode(string name)
	{
		m_name = name;
	}

	[XmlAttribute("name")]
	public string Name
	{
		get { return m_name; }
		set { m_name = value; }
	}

	[XmlAttribute("location")]
	public string Location
	{
		get { return m_location; }
		set { m_location = value; }
	}

	[XmlAttribute("object")]
	public string ObjectName
	{
		get { return m_objectName; }
		set { m_objectName = value; }
	}

	[XmlAttribute("hint")]
	public string HintKey
	{
		get { return m_hintKey; }
		set { m_hintKey = value; }
	}

	[XmlAttribute("task")]
	public string TaskKey
	{
		get { return m_taskKey; }
		set { m_taskKey = value; }
	}

	public string Hint
	{
		get { return LocalText.Get(m_hintKey); }
	}

	public string Task
	{
		get { return LocalText.Get(m_taskKey); }
	}
}
