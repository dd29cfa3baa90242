using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using VelviDex;
using VelviDex.TradCH;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("last", "tests")]

/// <summary>runs the collection named "last" last: Mono's WinForms takes no new window in a process
/// after Application.Exit, which closing the main window calls</summary>
public class last : ITestCollectionOrderer
{
	public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
	{
		return collections.OrderBy(c => c.DisplayName == "last");
	}
}

/// <summary>drives the program's forms as a user would: their private members by name, the message
/// loop, and the modal dialogs (login, message boxes, file dialogs) that open on the way</summary>
static class ui
{
	const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
	/// <summary>quavaTia's example site, which the web server stand-in serves</summary>
	public static readonly string example = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../quavaTia/example/");

	static ui()
	{
		// Mono's System.Web, once loaded outside a web host, answers the settings from the host
		// program's config, here the test host's: keep this assembly's own (tests.dll.config)
		FieldInfo settings = typeof(ConfigurationSettings).GetField("config", BindingFlags.NonPublic | BindingFlags.Static);
		FieldInfo manager = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
		Assert.NotNull(ConfigurationSettings.AppSettings["UPLOADURI"]);
		object s = settings.GetValue(null), m = manager.GetValue(null);
		RuntimeHelpers.RunClassConstructor(typeof(System.Web.HttpRuntime).TypeHandle);
		settings.SetValue(null, s);
		manager.SetValue(null, m);
		// the program logs its errors to err/err.txt beside the exe, here the test host
		System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Application.StartupPath, "err"));
	}

	public static T get<T>(object o, string name)
	{
		for (System.Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, all | BindingFlags.DeclaredOnly);
			if (f != null) return (T)f.GetValue(o);
		}
		return (T)o.GetType().GetProperty(name, all).GetValue(o, null);
	}

	/// <summary>calls an event handler or other private method</summary>
	public static void call(object o, string name, params object[] args)
	{
		try
		{
			System.Type t = o.GetType();
			while (t.GetMethod(name, all | BindingFlags.DeclaredOnly) == null) t = t.BaseType;
			t.GetMethod(name, all | BindingFlags.DeclaredOnly).Invoke(o, args);
		}
		catch (TargetInvocationException e)
		{
			throw e.InnerException;
		}
	}

	public static void click(object o, string handler)
	{
		call(o, handler, o, EventArgs.Empty);
	}

	/// <summary>runs the message loop until cond holds</summary>
	public static void pump(Func<bool> cond)
	{
		DateTime end = DateTime.Now.AddSeconds(20);
		while (!cond())
		{
			Assert.True(DateTime.Now < end, "timed out");
			Application.DoEvents();
			System.Threading.Thread.Sleep(50);
		}
	}

	/// <summary>the texts of the message boxes that were closed</summary>
	public static List<string> messages = new List<string>();

	static Timer watcher;
	static List<KeyValuePair<System.Type, Action<Form>>> answers = new List<KeyValuePair<System.Type, Action<Form>>>();

	/// <summary>answers the next dialog of that type when it opens; message boxes are always closed</summary>
	public static void on<T>(Action<T> act) where T : Form
	{
		answers.Add(new KeyValuePair<System.Type, Action<Form>>(typeof(T), f => act((T)f)));
		watch();
	}

	public static void watch()
	{
		if (watcher != null) return;
		watcher = new Timer();
		watcher.Interval = 100;
		watcher.Tick += delegate
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
			{
				if (!f.Visible || !f.Modal) continue;
				if (f.GetType().Name == "MessageBoxForm")
				{
					messages.Add(get<string>(f, "msgbox_text"));
					f.Close();
					continue;
				}
				int i = answers.FindIndex(a => a.Key.IsInstanceOfType(f));
				if (i < 0) continue;
				Action<Form> act = answers[i].Value;
				answers.RemoveAt(i);
				act(f);
			}
		};
		watcher.Start();
	}

	/// <summary>answers the common dialog's next showing: fills it, then presses the button</summary>
	public static void dialog(CommonDialog d, Action fill, string button)
	{
		answers.Add(new KeyValuePair<System.Type, Action<Form>>(typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic), f =>
		{
			fill();
			get<Button>(d, button).PerformClick();
		}));
		watch();
	}

	/// <summary>answers the file dialog's next showing with that file</summary>
	public static void file(FileDialog d, string path)
	{
		dialog(d, () => get<ComboBox>(d, "fileNameComboBox").Text = path, "openSaveButton");
	}

	/// <summary>the login's service, at the address that the login takes from the settings</summary>
	public static VelviDex.TradCS.CSService cs()
	{
		return new VelviDex.TradCS.CSService { Url = ConfigurationSettings.AppSettings["VelviDex.TradCS.CSService"] };
	}

	/// <summary>opens the main window as the program does, logging in through the login dialog;
	/// before, if given, is done to the window before it loads</summary>
	public static TalreNixMain open(string webid, string agent, string password, Action<TalreNixMain> before = null)
	{
		on<login>(l =>
		{
			get<TextBox>(l, "webidBox").Text = webid;
			get<TextBox>(l, "usernameBox").Text = agent;
			get<TextBox>(l, "passwordBox").Text = password;
			click(l, "button1_Click");
		});
		TalreNixMain main = new TalreNixMain();
		if (before != null) before(main);
		main.Show();
		return main;
	}

	/// <summary>opens the main window as open does, does the job in it, then quits it</summary>
	public static void opened(string webid, string agent, string password, Action<TalreNixMain> job)
	{
		TalreNixMain main = open(webid, agent, password);
		try
		{
			job(main);
		}
		finally
		{
			quit(main);
		}
	}

	/// <summary>stops the main window's polling and drops it without ending the agent's session</summary>
	public static void quit(TalreNixMain main)
	{
		get<System.Threading.Timer>(get<object>(main, "bS"), "timer1").Dispose();
		main.Dispose();
	}

	/// <summary>a new chat of a browsing visitor of the site, waiting for an agent</summary>
	public static int newchat(string webid, string guest)
	{
		Assert.True(new VelviDex.TradCL.CLService().callGuest(webid, guest, "", ""));
		int charid = 0;
		foreach (string s in new CHService().ListClient(webid, ""))
		{
			string[] f = s.Split('|');
			if (f[0] == guest) charid = Math.Max(charid, int.Parse(f[2]));
		}
		return charid;
	}
}
