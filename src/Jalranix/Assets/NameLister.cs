using UnityEngine;

// Turns an item's object name into its name in the chosen language
public class NameLister : MonoBehaviour {
	public string[] objectNames;
	public string[] danishNames;
	public string[] englishNames;
	
	private static NameLister instance;
	
	void Start () {
		instance = this;
	}
	
	public static string Translate(string text)
	{
		int index = instance == null ? -1 : System.Array.IndexOf(instance.objectNames, text);
		if(index < 0)
		{
			return text;
		}
		return Language.lang == LangValue.Danish ? instance.danishNames[index] : instance.englishNames[index];
	}
}
