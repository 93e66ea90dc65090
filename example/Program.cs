// The host's part, which Unity plays in the game: builds the scene, runs the frame clock and reads commands, one a
// line: "Type.Method arg..." calls a public method of the scene's component of that type, as a button's click does;
// "Type.member=value" sets a public field or property of it, as the Inspector does; "wait seconds" lets time pass.
// After each command it prints what changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {
	public static void Main( string[] args ) {
		// Arguments are read in flag-value pairs; an unknown flag is skipped along with its value,
		// and a last word without a partner is ignored.
		for( int i = 0; i + 1 < args.Length; i += 2 ) {
			if( args[i] == "--channel" ) {
				NetworkManager.channel = args[i + 1];
			} else if( args[i] == "--level" ) {
				City.CityLevel = int.Parse( args[i + 1] );
			}
		}
		BuildScene();
		// The screen is captured before the first frame, so whatever that frame changes is printed
		// by the first PrintChanges call below.
		Dictionary<string, string> screen = Screen();
		Engine.Frame();
		string line;
		// Changes are printed before each read, and the returned snapshot becomes the baseline for
		// the next command. PrintChanges never returns null, so the loop ends only when input runs
		// out.
		while( ( screen = PrintChanges( screen ) ) != null && ( line = Console.ReadLine() ) != null ) {
			Console.WriteLine( "> " + line );
			try {
				Run( line.Trim() );
			} catch( Exception e ) {
				// Invoke wraps an exception thrown inside the called method in a
				// TargetInvocationException, so the inner exception's message is printed instead.
				Console.WriteLine( "error: " + ( e is TargetInvocationException ? e.InnerException : e ).Message );
			}
		}
	}

	public static void BuildScene() {
		// UISystem sits on the root. Only objects whose path starts with "UI Root/" are listed on
		// screen, so GameSystem, which is not parented under the root, never appears.
		Transform root = new GameObject( "UI Root" ).AddComponent<UISystem>().transform;
		new GameObject( "GameSystem" ).AddComponent<GameSystem>();
		GameObject launch = new GameObject( "GameLaunchUI" );
		launch.transform.parent = root;
		launch.AddComponent<GameLaunchUI>();
		foreach( int index in new int[] { 20, 21, 99, 100, 101, 102 } ) {
			GameObject indicator = new GameObject( "indicator" + index );
			indicator.transform.parent = root;
			indicator.AddComponent<TutorialIndicator>().index = index;
			indicator.SetActive( false );
		}
	}

	static void Run( string line ) {
		// Empty entries are dropped, so "wait   1.5" with extra spaces still gives two words.
		string[] words = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
		if( words.Length == 0 ) {
			return;
		}
		if( words[0] == "wait" ) {
			// With the invariant culture, "0.5" always parses with a dot. A missing seconds word
			// throws, and Main prints that as an error.
			Engine.Wait( double.Parse( words[1], CultureInfo.InvariantCulture ) );
			return;
		}
		// The split happens only at the first '=', so the value itself may contain '='.
		string[] parts = line.Split( '=', 2 );
		// For "BattleUI.ShowArmy true MinBing true 2" this gives ["BattleUI", "ShowArmy"]; for
		// "City.x = 3" the name is the trimmed text left of '='.
		string[] names = ( parts.Length == 2 ? parts[0].Trim() : words[0] ).Split( '.' );
		// The component is matched by its exact class name, and the first match is used. Only
		// MonoBehaviour classes can be reached, so a plain class such as City gives "no
		// component".
		MonoBehaviour target = Resources.FindObjectsOfTypeAll<MonoBehaviour>().FirstOrDefault( c => c.GetType().Name == names[0] );
		// The shape check comes before the null check, so "a.b.c" reports the expected forms
		// rather than a missing component.
		if( names.Length != 2 ) {
			throw new ArgumentException( "expected Type.Method, Type.member=value or wait seconds" );
		}
		if( target == null ) {
			throw new ArgumentException( "no component " + names[0] + " in the scene" );
		}
		Type type = target.GetType();
		if( parts.Length == 2 ) {
			// Without binding flags, GetField and GetProperty find only public members. A field
			// wins over a property of the same name.
			FieldInfo field = type.GetField( names[1] );
			PropertyInfo property = type.GetProperty( names[1] );
			if( field != null ) {
				field.SetValue( target, Convert( parts[1].Trim(), field.FieldType ) );
			} else if( property != null && property.CanWrite ) {
				property.SetValue( target, Convert( parts[1].Trim(), property.PropertyType ) );
			} else {
				throw new ArgumentException( type.Name + " has no public field or property " + names[1] );
			}
		} else {
			// GetMethod by name alone throws for an overloaded name, and Main prints that error.
			MethodInfo method = type.GetMethod( names[1] );
			if( method == null ) {
				throw new ArgumentException( type.Name + " has no public method " + names[1] );
			}
			ParameterInfo[] parameters = method.GetParameters();
			// Words after the first fill the parameters by position, and each missing one takes
			// its declared default. For example, "BattleUI.SetPageVisible true" calls
			// SetPageVisible(true, 0, 0). Words beyond the parameter count are ignored.
			method.Invoke( target, parameters.Select( ( p, i ) => i + 1 < words.Length ? Convert( words[i + 1], p.ParameterType ) : p.DefaultValue ).ToArray() );
		}
		// A frame runs after every command except an empty line or a wait, both of which returned
		// earlier.
		Engine.Frame();
	}

	static object Convert( string value, Type type ) {
		// An enum is parsed by member name, for example "MinBing". Any other type goes through
		// ChangeType, so "true" becomes a bool and "2" an int.
		return type.IsEnum ? Enum.Parse( type, value ) : System.Convert.ChangeType( value, type, CultureInfo.InvariantCulture );
	}

	// What is on screen: the objects under the UI root, shown or hidden, and the labels' text.
	static Dictionary<string, string> Screen() {
		Dictionary<string, string> screen = new Dictionary<string, string>();
		foreach( GameObject gameObject in Resources.FindObjectsOfTypeAll<GameObject>() ) {
			Add( screen, PathOf( gameObject.transform ), gameObject.activeSelf ? "shown" : "hidden" );
		}
		foreach( UILabel label in Resources.FindObjectsOfTypeAll<UILabel>() ) {
			Add( screen, PathOf( label.transform ) + " text", "\"" + label.text + "\"" );
		}
		return screen;
	}

	static void Add( Dictionary<string, string> screen, string key, string value ) {
		// The root itself has the key "UI Root" with no slash, so it is left out along with
		// everything outside it.
		if( !key.StartsWith( "UI Root/" ) ) {
			return;
		}
		string unique = key;
		// Equal paths get numbered suffixes in enumeration order; for example, two children named
		// Item become "UI Root/Item" and "UI Root/Item #2".
		for( int n = 2; screen.ContainsKey( unique ); n++ ) {
			unique = key + " #" + n;
		}
		screen[unique] = value;
	}

	static string PathOf( Transform transform ) {
		// The path is built recursively from the topmost ancestor down, for example "UI
		// Root/indicator20".
		return transform.parent == null ? transform.gameObject.name : PathOf( transform.parent ) + "/" + transform.gameObject.name;
	}

	/// <summary>
	/// Only entries that are new or have a changed value are printed; an entry that disappears is
	/// not reported.
	/// </summary>
	static Dictionary<string, string> PrintChanges( Dictionary<string, string> before ) {
		Dictionary<string, string> now = Screen();
		foreach( KeyValuePair<string, string> entry in now ) {
			string old;
			if( !before.TryGetValue( entry.Key, out old ) || old != entry.Value ) {
				Console.WriteLine( "  " + entry.Key + ": " + entry.Value );
			}
		}
		return now;
	}
}
