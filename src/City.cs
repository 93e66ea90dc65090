/*
 * Keeps the city level static and raises Event_LevelChanged on Instance every time it is set.
 */
using System;

public class City {
	public static City Instance = new City();
	public event Action Event_LevelChanged;
	static int cityLevel = 1;

	public static int CityLevel {
		get { return cityLevel; }
		set {
			cityLevel = value;
			if( Instance.Event_LevelChanged != null ) {
				Instance.Event_LevelChanged();
			}
		}
	}
}
