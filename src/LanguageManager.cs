using UnityEngine;
using System.Collections.Generic;
using LitJson;

// Texts by key from the table Resources/Language.txt (a JSON object key -> text). A key the
// table lacks gives null.
public class LanguageManager : MonoBehaviour
{
	private Dictionary<string, string> textTable;

	public string GetTextValue(string key)
	{
		if(textTable == null) {
			TextAsset table = Resources.Load("Language") as TextAsset;
			textTable = JsonMapper.ToObject<Dictionary<string, string>>(table.text);
		}
		string value;
		textTable.TryGetValue(key, out value);
		return value;
	}

	public string GetSystemLanguage()
	{
		if(Application.systemLanguage == SystemLanguage.Korean) {
			return "ko";
		}
		return "en";
	}
}
