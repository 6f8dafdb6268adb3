using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	public float updateInterval = 0.5f;
	public UILabel label;
	
	private float accum; // FPS accumulated over the interval
	private int frames; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	void Start()
	{
		// With the display off, a label that is set is hidden.
		if (SaveData_Local_Controller.Instance.switch_global_display_fps) {
			if (label == null)
			{
				enabled = false;
				return;
			}
			timeleft = updateInterval;
		} else if (label != null) {
			NGUITools.SetActive(label.gameObject, false);
		}
	}
	
	void Update()
	{
		
		if (SaveData_Local_Controller.Instance.switch_global_display_fps) {
			timeleft -= Time.deltaTime;
			// Adds one instant FPS per frame, scaled by timeScale; the average over frames is
			// shown, e.g. 30 frames at 1/60 s each gives 60.00.
			accum += Time.timeScale/Time.deltaTime;
			++frames;
			
			// Interval ended - update GUI text and start new interval
			if( timeleft <= 0.0 )
			{
				// display two fractional digits (f2 format)
				float fps = accum/frames;
				label.text = System.String.Format("{0:F2} FPS",fps);
				
				// Colour bands: below 10 red, below 30 yellow, otherwise green.
				if (fps < 10)
					label.material.color = Color.red;
				else if (fps < 30)
					label.material.color = Color.yellow;
				else
					label.material.color =  Color.green;
				timeleft = updateInterval;
				accum = 0.0F;
				frames = 0;
			}
		}
	}
}
