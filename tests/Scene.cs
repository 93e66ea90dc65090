using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// A fresh game for each test: every static of the game and the engine back to its start, then the scene built and
/// started as the example host does. What the game logs is kept in Log.
/// </summary>
static class Scene {
	public static StringWriter Log;

	public static unsafe void Start() {
		foreach( Type type in typeof( GiftBagUI ).Assembly.GetTypes().Where( t => !t.ContainsGenericParameters ).OrderBy( t => t.Namespace != "UnityEngine" ) ) {
			foreach( FieldInfo field in type.GetFields( BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic ) ) {
				if( !field.IsLiteral && !field.IsInitOnly ) {
					field.SetValue( null, null );
				}
			}
			// Runs the static initializers again; TypeInitializer.Invoke would not, once they have run.
			if( type.TypeInitializer != null ) {
				( (delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer() )();
			}
		}
		Log = new StringWriter();
		Console.SetOut( Log );
		Program.BuildScene();
		Engine.Frame();
	}
}
