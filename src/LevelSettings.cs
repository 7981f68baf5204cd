/*
 * Holds per-level settings: sky index, fog switch, density and color, headlights, hour, ambient
 * color, sun intensity, and rain, snow and reversed-finish flags.
 */
using UnityEngine;

public class LevelSettings : MonoBehaviour {

	public int sky_id;
    public bool fog_enabled;
    public float fog_density = 0.001f;
    public Color fog_color = new Color(.5f,.5f,.5f);

	public bool headlights_on;

	public float hour_of_day = 12;
	public Color AmbientLightColor = new Color(1,.812f,.671f);
	public float sun_light_intensity = .45f;

    public bool rain;
    public bool snow;
    public bool finish_point_reverse;

}
