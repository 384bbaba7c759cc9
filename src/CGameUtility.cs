/*
 * Static helpers: XML records read into a reused dictionary, random numbers, hierarchy searches by
 * name or tag, id checks, bracket and colon parsing, time, number and colour formatting, a
 * shuffle, a cached documents path and Android intents. get_documents_path is the only helper that
 * keeps state between calls, in data_path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using System.IO;
using UnityEngine;
using System.Diagnostics;
using System.Globalization;

public static class CGameUtility
{
	public static		string		ZERO_STR = "0";
	public static readonly	Color	activate_color = Color.white;
	public static readonly	Color	deactivate_color = new Color(0x8c/255f, 0x8c/255f, 0x8c/255f);
	
	public delegate void FuncReadData(Dictionary<string, string> dic);
	/// <summary>
	/// Each element inside Data becomes a name-to-text entry. On the Data end tag fn receives the
	/// dictionary, which is then cleared, so fn must copy anything it keeps. E.g.
	/// &lt;Root&gt;&lt;Data&gt;&lt;id&gt;1&lt;/id&gt;&lt;hp&gt;5&lt;/hp&gt;&lt;/Data&gt;&lt;/Root&gt;
	/// calls fn once with id "1" and hp "5". A repeated name within one Data makes Add throw.
	/// </summary>
	public static void read_from_xml(string text, string root_node, FuncReadData fn)
	{
		using (XmlReader reader = XmlReader.Create(new StringReader(text)))
		{
		
			Dictionary<string, string>	dic = new Dictionary<string, string>();
			while (!reader.EOF)
			{
				// The callback fires on each Data end tag.
				if (reader.NodeType == XmlNodeType.EndElement)
				{
					// 각각의 데이터 종료시, [Data] 태그 종료시에 콜백호출
					if (reader.Name == "Data")
					{
						fn(dic);
						dic.Clear();
					}
					reader.Read();
				}
				// Data 태그와 최상위 노드는 넘어간다.
				else if (reader.Name == "Data" || reader.Name == root_node)
				{
					reader.Read();
				}
				else if (reader.NodeType != XmlNodeType.Element)
				{
					reader.Read();
				}
				else
				{
					// ReadElementContentAsString also moves past the end tag, so this branch needs
					// no Read.
					dic.Add(reader.Name, reader.ReadElementContentAsString());
				}
			}
		}
	}

	public static float get_random()
	{
		// Unity's float Range includes both ends, so results run from 1 to 101.
		return UnityEngine.Random.Range(1f, 101f);
	}
	
	public static byte get_random(byte min, byte max)
	{
		// The int overload of Range excludes max: min 0 and max 3 give 0, 1 or 2, and min equal to
		// max gives min.
		return (byte)UnityEngine.Random.Range(min, max);
	}
	
	public static float get_random(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}
	
	public static int get_random(int min, int max)
	{
		return UnityEngine.Random.Range(min, max);
	}
	
	public static GameObject find_about_all_children(GameObject parent, string obj_name)
	{
		// The array begins with parent itself and includes inactive objects, so parent can match,
		// and the first match in hierarchy order wins.
		Transform[]	childs = parent.GetComponentsInChildren<Transform>(true);
		foreach(Transform child in childs)
		{
			if (child.name == obj_name)
				return child.gameObject;
		}
		
		return null;
	}
	
	/// <summary>
	/// Puts the object and every child, inactive ones included, on the layer.
	/// </summary>
	public static void change_layer(GameObject obj, int layer)
	{
		Transform[]	childs = obj.GetComponentsInChildren<Transform>(true);
		foreach(Transform child in childs)
		{
			child.gameObject.layer = layer;
		}
	}
	
	public static List<GameObject> find_objects_about_all_children(GameObject parent, string obj_name)
	{
		List<GameObject>	founded_objects = new List<GameObject>();
		Transform[]	childs = parent.GetComponentsInChildren<Transform>(true);
		foreach(Transform child in childs)
		{
			if (child.name == obj_name)
				founded_objects.Add(child.gameObject);
		}
		
		return founded_objects;
	}
	
	public static GameObject find_in(GameObject parent, string obj_name)
	{
		Transform[]	childs = parent.GetComponentsInChildren<Transform>(true);
		foreach(Transform child in childs)
		{
			// Only direct children count: parent itself and deeper descendants fail these checks,
			// though the whole tree is still scanned.
			if (child.parent == null)
				continue;
			
			if (child.parent != parent.transform)
				continue;

			if (child.name == obj_name)
				return child.gameObject;
		}
		return null;
	}
	
	public static GameObject find_in_by_tag(GameObject parent, string tag_name)
	{
		Transform[]	childs = parent.GetComponentsInChildren<Transform>(true);
		foreach(Transform child in childs)
		{
			if (child.tag == tag_name)
				return child.gameObject;
		}
		
		return null;		
	}
	
	public static bool validate_id(string id)
	{
		// A blank or whitespace-only id fails; a null id throws at Trim.
		if (id.Trim().Length <= 0)
			return false;
		
		if (check_special_string(id))
			return false;
		
		return true;
	}
	
	public static bool check_special_string(string txt)
	{
		// IsMatch is true if any single listed character occurs anywhere, e.g. false for "user1"
		// and true for "a@b".
		string			reg = @"[~!@\#$%^&*\()\=+|\\/:;?""<>']";
		Regex			check_regx = new Regex(reg);
		
		return check_regx.IsMatch(txt);
	}

	public static string[] parse_colon(string data)
	{
		// Drops the first and last characters, then splits, e.g. "[10:20]" gives "10" and "20"; a
		// string shorter than two characters throws.
		string[] divide_data = data.Substring(1, data.Length-2).Split(':');
		return divide_data;
	}

	public static string[] parse_brackets(string data)
	{
		string tmp = data + " => ";
		// Strips the outer brackets and turns each "][" into a comma, e.g. "[1][2,3]" becomes
		// "1,2,3" and splits into "1", "2" and "3".
		data = data.Substring(1, data.Length -2);
		
		data = Regex.Replace(data, @"\]\[", ",");
		
		string[] clip_data = data.Split(',');
		for (int i = 0; i < clip_data.Length; i++)
		{
			tmp = tmp + clip_data[i] + "," ;
		}
		return clip_data;	
	}
	
	public static string convert_to_comma(long source)
	{
		return String.Format("{0:n0}", source);
	}

	public static string convert_to_time(double total_sec)
	{
		
		// Fractions are dropped first, e.g. 3725.9 becomes 3725, giving hour 1, div 125, minutes 2
		// and seconds 5, so "01:02:05".
		total_sec = (long)total_sec;

		double div;

		double left;

		string hour;

		string min;

		string sec;

		div = total_sec%3600;

		left = (int)total_sec/3600;

		hour = left.ToString("00");

		left = (int)div/60;

		min = left.ToString("00");

		left = div%60;

		sec = left.ToString("00");

		return String.Format("{0}:{1}:{2}", hour, min, sec);
	}

	public static string convert_to_min_time(double total_sec)
	{

		total_sec = (long)total_sec;
		
		double div;
		
		double left;
		
		string min;
		
		string sec;
		
		// Whole hours are discarded, so 3725 seconds gives "02:05".
		div = total_sec%3600;
		
		left = (int)div/60;
		
		min = left.ToString("00");
		
		left = div%60;
		
		sec = left.ToString("00");
		
		return String.Format("{0}:{1:D2}", min, sec);
	}

	public static string seconds_to_min_sec_time(float total_sec)
	{
		// Minutes are neither wrapped into hours nor padded, e.g. 125.4 gives "2:05".
		string min = ((int)total_sec/60).ToString();
		float sec = total_sec % 60;
		return string.Format("{0}:{1:D2}", min, sec.ToString("00"));
	}
	
	public static Color INT2COLOR(uint value)
	{
		// Only the low 24 bits are read, as 0xRRGGBB, with alpha 1, e.g. 0xFF8000 gives red 1,
		// green about 0.5 and blue 0.
		byte r = (byte)(value >> 16 & 0xff);
		byte g = (byte)(value >> 8 & 0xff);
		byte b = (byte)(value & 0xff);
		
		return new Color(r/255f, g/255f, b/255f);
	}
	
	public static Color HEX2COLOR(string hexcolor)
	{
		// Takes bare hex digits, so a "#" prefix throws; an eight-digit value loses its first
		// byte.
		return INT2COLOR(uint.Parse(hexcolor, NumberStyles.AllowHexSpecifier));
	}
	
	public static Color hexToColor(string hexcolor)
	{
		// Reads "RRGGBBAA", alpha included, e.g. "54000080" gives a dark red at about half alpha.
		uint value = uint.Parse(hexcolor, NumberStyles.AllowHexSpecifier);
		// A six-digit string is read as 00RRGGBB, e.g. "FF8000" gives red 0, green 1, blue about
		// 0.5 and alpha 0.
		byte r = (byte)(value >> 24 & 0xff);
		byte g = (byte)(value >> 16 & 0xff);
		byte b = (byte)(value >> 8 & 0xff);
		byte a = (byte)(value & 0xff);
		
		return new Color(r/255f, g/255f, b/255f, a/255f);
	}
	
	public static Color BYTE2COLOR(byte r, byte g, byte b)
	{
		return new Color(r/255f, g/255f, b/255f);
	}
	
	/// <summary>
	/// Adds inc, which may be negative, to value; nothing is clamped.
	/// </summary>
	public static int increase_value(int value, int inc)
	{
		return value + inc;
	}
	
	/// <summary>
	/// Calls action count times with the index 0 to count - 1, e.g. 10.times(i => ...).
	/// </summary>
	public static void times(this int count, Action<int> action)
	{
		for (int i = 0; i < count; i++)
		{
			action(i);
		}
	}
	
	public static short day_to_week(short day)
	{
		return (short)(day / 7);
	}
	
	public static void goto_market()
	{
		// Opens the Android store details page for package_name through Application.OpenURL.
		Application.OpenURL(string.Format("http://market.android.com/details?id={0}", package_name));
	}
	
	
	public static void quit()
	{
		ProcessThreadCollection currentThreads = Process.GetCurrentProcess().Threads;
		foreach (ProcessThread thread in currentThreads)
		{
			thread.Dispose ();
		}
		Application.Quit();
	}
	
	public delegate void Func();
	public static void add_button_event(GameObject obj, GameObject target, string function_name)
	{
		// Unity's bool conversion also returns early for a destroyed object. Each call adds
		// another UIButtonMessage, so repeating it on one obj sends the message more than once.
		if ( !obj ) return;
		UIButtonMessage	message = obj.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = function_name;
	}
	
	public static string make_min_max_string(short min, short max)
	{
		string res;
		if (min == max)
			res = min.ToString();
		else
			res = string.Format("{0}~{1}", min, max);
			
		return res;
	}
	
	
/// Fisher-Yates Shuffle
	public static void Shuffle<T>(IList<T> list)
	{
		// Walks from the end and swaps each slot with a random index at or below it; the + 1 is
		// needed because int Range excludes its max. Lists of zero or one item stay as they are.
		int next_position = list.Count;
		while (next_position > 1)
		{
			--next_position;
			int next_index = UnityEngine.Random.Range(0, next_position + 1);
			
			T next_value = list[next_index];
			list[next_index] = list[next_position];
			list[next_position] = next_value;
		}
	}
	
	
	private static readonly	string		package_name = "com.pridavel.a00boxcarracer";
	private static readonly	string		android_market_url = string.Format("http://market.android.com/details?id={0}", package_name);
	
	
	public static	string remove_unicode_prefix(string text)
	{
		// Drops only the first character; an empty string throws because the length becomes -1.
		return text.Substring(1, text.Length -1);
	}
	
	public static long get_current_ticks()
	{
		return DateTime.Now.Ticks;
	}
	
	static string		data_path = string.Empty;
	
	public static	string get_documents_path()
	{
		// Computed on the first call and cached in data_path.
		if (data_path.Length <= 0)
		{
			string path = Application.dataPath;
			if (Application.platform == RuntimePlatform.Android)
			{
				path = Application.persistentDataPath;
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				path = path.Substring(0, path.Length -5);
			}
			else
			{
				// On other platforms the folder holding dataPath is used, e.g. "C:/Game/Game_Data"
				// gives "C:/Game".
				path = path.Substring(0, path.LastIndexOf("/"));
			}
			
			UnityEngine.Debug.Log("platform path : " + path);
			data_path = path;
		}
		
		return data_path;
	}

	public static void share_image_from(string path)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass		intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject		intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("setType", "image/png");
			// URI from image filepath
			AndroidJavaClass UriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = UriClass.CallStatic<AndroidJavaObject>("parse",	"file://" + path);
			
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Text here.");
			// so someone can use the Intent
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share apps!!");
			
			currentActivity.Call ("startActivity", chooser);
		}
	}
	
	
	public	static void share_app(string text)
	{
	}
	
	public	static bool has_decimal_place(float val)
	{
		// Casting truncates toward zero, so 2.5 and -2.5 give true and 3.0 gives false.
		int round_val = (int)val;
		return Math.Abs(round_val - val) > 0;
	}
}
