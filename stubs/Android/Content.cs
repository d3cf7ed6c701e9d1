// Stand-in for the Android and Java types around a context that the app calls: intents, bundles, resources
// and locale, colours, and shared preferences, kept in one file (preferencias.json) in the working folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace Android.Content
{
	public class Context
	{
		public Resources Resources { get; } = new Resources ();
	}

	public class Resources
	{
		public Configuration Configuration { get; private set; } = new Configuration ();
		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics ();

		public void UpdateConfiguration (Configuration config, DisplayMetrics metrics)
		{
			Configuration = config;
		}
	}

	public class Configuration
	{
		public Java.Util.Locale Locale { get; set; }
	}

	public class DisplayMetrics { }

	public class Intent : IDisposable
	{
		internal readonly Type classe;

		public Intent (Context packageContext, Type type)
		{
			classe = type;
		}

		public void Dispose () { }
	}

	public class DialogClickEventArgs : EventArgs { }

	public interface ISharedPreferences
	{
		bool GetBoolean (string key, bool defValue);
		float GetFloat (string key, float defValue);
		int GetInt (string key, int defValue);
		long GetLong (string key, long defValue);
		string GetString (string key, string defValue);
		ISharedPreferencesEditor Edit ();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutBoolean (string key, bool value);
		ISharedPreferencesEditor PutFloat (string key, float value);
		ISharedPreferencesEditor PutInt (string key, int value);
		ISharedPreferencesEditor PutLong (string key, long value);
		ISharedPreferencesEditor PutString (string key, string value);
		void Apply ();
	}

	class Preferencias : ISharedPreferences, ISharedPreferencesEditor
	{
		internal const string arquivo = "preferencias.json";
		readonly Dictionary<string, string> valores;

		internal Preferencias ()
		{
			valores = File.Exists (arquivo) ? JsonConvert.DeserializeObject<Dictionary<string, string>> (File.ReadAllText (arquivo)) : new Dictionary<string, string> ();
		}

		T Ler<T> (string key, T defValue)
		{
			// Values are stored as invariant-culture text and converted to the type asked for, so
			// any Get reads a value stored by another Put if it parses; Android throws on a type
			// mismatch.
			return valores.TryGetValue (key, out string v) ? (T) Convert.ChangeType (v, typeof (T), CultureInfo.InvariantCulture) : defValue;
		}

		ISharedPreferencesEditor Por (string key, object value)
		{
			valores [key] = Convert.ToString (value, CultureInfo.InvariantCulture);
			return this;
		}

		public bool GetBoolean (string key, bool defValue) { return Ler (key, defValue); }
		public float GetFloat (string key, float defValue) { return Ler (key, defValue); }
		public int GetInt (string key, int defValue) { return Ler (key, defValue); }
		public long GetLong (string key, long defValue) { return Ler (key, defValue); }
		public string GetString (string key, string defValue) { return Ler (key, defValue); }
		public ISharedPreferencesEditor Edit ()
		{
			var editor = new Preferencias ();
			editor.valores.Clear ();
			return editor;
		}

		public ISharedPreferencesEditor PutBoolean (string key, bool value) { return Por (key, value); }
		public ISharedPreferencesEditor PutFloat (string key, float value) { return Por (key, value); }
		public ISharedPreferencesEditor PutInt (string key, int value) { return Por (key, value); }
		public ISharedPreferencesEditor PutLong (string key, long value) { return Por (key, value); }
		public ISharedPreferencesEditor PutString (string key, string value) { return Por (key, value); }

		public void Apply ()
		{
			var todos = new Preferencias ().valores;
			foreach (var v in valores)
				todos [v.Key] = v.Value;
			File.WriteAllText (arquivo, JsonConvert.SerializeObject (todos));
		}
	}
}

namespace Android.Preferences
{
	public static class PreferenceManager
	{
		public static Content.ISharedPreferences GetDefaultSharedPreferences (Content.Context context)
		{
			// Each call gives a new object that reads preferencias.json once, so a kept object
			// misses later Apply calls; Android's default preferences object sees them at once.
			return new Content.Preferencias ();
		}
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Portrait = 1 }
}

namespace Android.OS
{
	public class Bundle { }
}

namespace Android.Graphics
{
	public struct Color
	{
		internal string nome;

		public static Color ParseColor (string colorString)
		{
			return new Color { nome = colorString };
		}
	}
}

namespace Java.Util
{
	public class Locale
	{
		public static Locale Default { get; set; }

		public Locale (string language, string country) { }
	}
}
