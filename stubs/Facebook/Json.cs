// Stand-in for the Facebook SDK's MiniJSON: parsing handed to LitJson, returned as Dictionary<string,object> / List<object> / long / double / bool / string.
using System.Collections.Generic;
using LitJson;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try { return Convert(JsonMapper.ToObject(json)); }
			catch (JsonException) { return null; }
		}

		static object Convert(JsonData d)
		{
			if (d == null) return null;
			if (d.IsObject)
			{
				Dictionary<string, object> o = new Dictionary<string, object>();
				foreach (string k in d.Keys) o[k] = Convert(d[k]);
				return o;
			}
			if (d.IsArray)
			{
				List<object> l = new List<object>();
				for (int i = 0; i < d.Count; i++) l.Add(Convert(d[i]));
				return l;
			}
			if (d.IsString) return (string)d;
			if (d.IsBoolean) return (bool)d;
			if (d.IsDouble) return (double)d;
			return d.IsInt ? (long)(int)d : (long)d;
		}
	}
}

