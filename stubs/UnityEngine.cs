// Stand-in for the Unity engine: only the members the game calls, plus the engine's own part (Engine: the frame
// clock) for the example host and the tests. Scenes are not loaded: a component's public engine-object fields get
// blank placeholder objects, as the Inspector would have filled them. Resources load from the output's Resources
// folder: <path>.txt is a TextAsset, <path>.prefab a GameObject (one component type name a line), <path>.png a
// Texture, <path>.wav an AudioClip. An asset bundle is a folder of such files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal static List<Object> all = new List<Object>();
		public string name;
		internal bool destroyed;

		public Object() {
			all.Add( this );
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==( Object a, Object b ) {
			return ReferenceEquals( a, null ) || a.destroyed ? ReferenceEquals( b, null ) || b.destroyed : ReferenceEquals( a, b );
		}

		public static bool operator !=( Object a, Object b ) {
			return !( a == b );
		}

		public override bool Equals( object other ) {
			return base.Equals( other );
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Unlike Unity, which clones the whole hierarchy with its field values, this gives a new
		/// object only the same component types after the Transform. Their fields start fresh, so
		/// engine-object fields get new placeholders and Awake runs again. Children are not copied,
		/// and the original must be a GameObject.
		/// </summary>
		public static Object Instantiate( Object original ) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject( source.name + "(Clone)" );
			foreach( Component component in source.components.Skip( 1 ) ) {
				copy.AddComponent( component.GetType() );
			}
			return copy;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject( string name ) {
			this.name = name;
			components.Add( new Transform { gameObject = this } );
		}

		public bool activeSelf {
			get { return active; }
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		/// <summary>
		/// Only a flag is set here. Unity also calls OnEnable or OnDisable and changes the active
		/// state of the children in the hierarchy.
		/// </summary>
		public void SetActive( bool value ) {
			active = value;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent( typeof( T ) );
		}

		public Component AddComponent( Type type ) {
			Component component = (Component)Activator.CreateInstance( type );
			component.gameObject = this;
			components.Add( component );
			foreach( FieldInfo field in type.GetFields( BindingFlags.Public | BindingFlags.Instance ) ) {
				Type fieldType = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
				if( field.GetValue( component ) != null || field.IsDefined( typeof( HideInInspector ), true )
					|| ( fieldType != typeof( GameObject ) && !typeof( Component ).IsAssignableFrom( fieldType ) ) ) {
					continue;
				}
				if( field.FieldType.IsArray ) {
					Array placeholders = Array.CreateInstance( fieldType, 4 );
					for( int i = 0; i < placeholders.Length; i++ ) {
						placeholders.SetValue( Placeholder( field.Name + i, fieldType ), i );
					}
					field.SetValue( component, placeholders );
				} else {
					field.SetValue( component, Placeholder( field.Name, fieldType ) );
				}
			}
			if( component is MonoBehaviour ) {
				Engine.Added( (MonoBehaviour)component );
			}
			return component;
		}

		Object Placeholder( string name, Type type ) {
			GameObject placeholder = new GameObject( name );
			placeholder.transform.parent = transform;
			if( type == typeof( GameObject ) ) {
				return placeholder;
			}
			return type == typeof( Transform ) ? placeholder.transform : placeholder.AddComponent( type );
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				if( parentTransform != null ) {
					parentTransform.children.Remove( this );
				}
				parentTransform = value;
				if( value != null ) {
					value.children.Add( this );
				}
			}
		}

		/// <summary>
		/// This only adds up parent offsets. Unity's world position also takes in the parents'
		/// rotation and scale, which this stub ignores.
		/// </summary>
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild( int index ) {
			return children[index];
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine( IEnumerator routine ) {
			Engine.Resume( routine );
		}
	}

	public class Camera : Behaviour {
	}

	public class BoxCollider2D : Behaviour {
	}

	public class AudioSource : Behaviour {
		// There is no speaker here: a played sound is written to the console.
		public void PlayOneShot( AudioClip clip ) {
			Debug.Log( "(sound) " + clip.name );
		}
	}

	public class AudioClip : Object {
	}

	public class Texture : Object {
	}

	public class TextAsset : Object {
		public string text;
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3( float x, float y, float z ) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one {
			get { return new Vector3( 1f, 1f, 1f ); }
		}

		public static Vector3 operator +( Vector3 a, Vector3 b ) {
			return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z );
		}

		public static Vector3 operator -( Vector3 a, Vector3 b ) {
			return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z );
		}
	}

	public struct Color32 {
		public byte r, g, b, a;

		public Color32( byte r, byte g, byte b, byte a ) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class HideInInspector : Attribute {
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds( float seconds ) {
			this.seconds = seconds;
		}
	}

	public class AssetBundle : Object {
		string folder;

		public static AssetBundle CreateFromFile( string path ) {
			string folder = Path.Combine( Resources.root, path );
			return Directory.Exists( folder ) ? new AssetBundle { name = path, folder = folder } : null;
		}

		/// <summary>
		/// The type argument is ignored here: whatever file LoadFile finds under the name is
		/// returned. Unity returns only an asset of the asked type.
		/// </summary>
		public Object Load( string name, Type type ) {
			return Resources.LoadFile( Path.Combine( folder, name ) );
		}

		/// <summary>
		/// The argument is ignored and only the bundle is marked destroyed. In Unity, true also
		/// destroys the objects already loaded from the bundle.
		/// </summary>
		public void Unload( bool unloadAllLoadedObjects ) {
			destroyed = true;
		}
	}

	public static class Resources {
		internal static string root = Path.Combine( AppContext.BaseDirectory, "Resources" );

		public static Object Load( string path ) {
			return LoadFile( Path.Combine( root, path ) );
		}

		internal static Object LoadFile( string path ) {
			string name = Path.GetFileName( path );
			if( File.Exists( path + ".txt" ) ) {
				return new TextAsset { name = name, text = File.ReadAllText( path + ".txt" ) };
			}
			if( File.Exists( path + ".prefab" ) ) {
				GameObject prefab = new GameObject( name );
				foreach( string typeName in File.ReadAllLines( path + ".prefab" ) ) {
					prefab.AddComponent( Type.GetType( typeName.Trim() ) );
				}
				return prefab;
			}
			if( File.Exists( path + ".png" ) ) {
				return new Texture { name = name };
			}
			return File.Exists( path + ".wav" ) ? new AudioClip { name = name } : null;
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object {
			return Object.all.OfType<T>().ToArray();
		}
	}

	public static class Debug {
		public static void Log( object message ) {
			Console.WriteLine( message );
		}

		public static void LogWarning( object message ) {
			Console.WriteLine( "Warning: " + message );
		}
	}

	/// <summary>
	/// The engine's frame clock: Awake when a behaviour is added, Start on the next frame, Update every frame, and
	/// coroutines resumed on the next frame (yield return null) or once their WaitForSeconds has passed.
	/// </summary>
	public static class Engine {
		const double FRAME_SECONDS = 0.02;
		static double time;
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> toStart = new List<MonoBehaviour>();
		static List<KeyValuePair<double, IEnumerator>> routines = new List<KeyValuePair<double, IEnumerator>>();

		internal static void Added( MonoBehaviour behaviour ) {
			Call( behaviour, "Awake" );
			toStart.Add( behaviour );
		}

		internal static void Resume( IEnumerator routine ) {
			if( routine.MoveNext() ) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				routines.Add( new KeyValuePair<double, IEnumerator>( wait == null ? time : time + wait.seconds, routine ) );
			}
		}

		public static void Frame() {
			List<MonoBehaviour> starting = toStart;
			toStart = new List<MonoBehaviour>();
			foreach( MonoBehaviour behaviour in starting ) {
				Call( behaviour, "Start" );
				behaviours.Add( behaviour );
			}
			foreach( MonoBehaviour behaviour in behaviours.ToArray() ) {
				Call( behaviour, "Update" );
			}
			foreach( KeyValuePair<double, IEnumerator> routine in routines.ToArray() ) {
				if( routine.Key <= time + 1e-6 ) {
					routines.Remove( routine );
					Resume( routine.Value );
				}
			}
			time += FRAME_SECONDS;
		}

		public static void Wait( double seconds ) {
			for( double end = time + seconds; time <= end + 1e-6; ) {
				Frame();
			}
		}

		static void Call( MonoBehaviour behaviour, string method ) {
			MethodInfo info = behaviour.GetType().GetMethod( method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
			if( info != null ) {
				info.Invoke( behaviour, null );
			}
		}
	}
}
