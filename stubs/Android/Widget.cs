// Stand-in for the Android views and widgets that the app calls: what a view shows is kept for the console
// device (stubs/Android/Dispositivo.cs), and its events are raised by the device's typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Android.Views
{
	public class View
	{
		public int Id { get; set; }
		internal string Nome;
		public event EventHandler Click;
		public event EventHandler<LongClickEventArgs> LongClick;

		public class LongClickEventArgs : EventArgs { }

		internal virtual void Tocar ()
		{
			Click?.Invoke (this, EventArgs.Empty);
		}

		internal void Segurar ()
		{
			LongClick?.Invoke (this, new LongClickEventArgs ());
		}

		internal virtual string Mostrar () { return ""; }
	}
}

namespace Android.Widget
{
	public class TextView : View
	{
		public string Text { get; set; } = "";
		internal Color cor;

		public void SetTextColor (Color color) { cor = color; }

		internal override string Mostrar () { return Text; }
	}

	public class EditText : TextView { }

	public class Button : TextView { }

	public class CheckBox : Button
	{
		public bool Checked { get; set; }

		internal override void Tocar ()
		{
			Checked = !Checked;
			base.Tocar ();
		}

		internal override string Mostrar () { return (Checked ? "[x] " : "[ ] ") + Text; }
	}

	public abstract class BaseAdapter
	{
		internal abstract IEnumerable<string> Linhas ();
	}

	public class ArrayAdapter<T> : BaseAdapter
	{
		readonly IList<T> itens;

		public ArrayAdapter (Context context, int textViewResourceId, IList<T> objects)
		{
			itens = objects;
		}

		internal override IEnumerable<string> Linhas () { return itens.Select (i => i.ToString ()); }
	}

	public class AdapterView : View
	{
		public event EventHandler<ItemClickEventArgs> ItemClick;

		public class ItemClickEventArgs : EventArgs
		{
			public int Position { get; internal set; }
		}

		internal void Escolher (int posicao)
		{
			ItemClick?.Invoke (this, new ItemClickEventArgs { Position = posicao });
		}
	}

	public class ListView : AdapterView
	{
		public BaseAdapter Adapter { get; set; }

		internal override string Mostrar ()
		{
			return string.Concat ((Adapter?.Linhas () ?? new string [0]).Select ((l, i) => "\n  " + i + ": " + l));
		}
	}

	public enum ToastLength { Long = 1 }

	public class Toast
	{
		internal static readonly List<string> mostrados = new List<string> ();
		string texto;

		public static Toast MakeText (Context context, string text, ToastLength duration)
		{
			// Context and duration are ignored: Show only records the text in mostrados instead of
			// displaying it for a while as Android does.
			return new Toast { texto = text };
		}

		public void Show ()
		{
			mostrados.Add (texto);
		}
	}
}

namespace Android
{
	public static class Resource
	{
		public static class Layout
		{
			public const int SimpleListItem1 = 17367043;
		}
	}
}
