/*
 * Extends CameraFade with an Inspector-assigned chains Animation reference.
 */
using UnityEngine;

public class PrisonCameraFade : CameraFade {

	[SerializeField]
	private Animation chains;
}
