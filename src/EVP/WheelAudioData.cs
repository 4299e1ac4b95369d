/*
 * Per-wheel state kept between frames: last downforce and bump time.
 */
using UnityEngine;

namespace EVP
{
	public class WheelAudioData
	{
		public float            		lastDownforce = 0;
		public float            		lastWheelBumpTime = 0;
	}
}
