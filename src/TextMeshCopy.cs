/*
 * Each frame mirrors meshfrom's text into meshto, writing only when they differ and doing nothing
 * while either is unassigned.
 */
using UnityEngine;

public class TextMeshCopy : MonoBehaviour {
	
	[SerializeField]
	private TextMesh meshfrom;
	
	[SerializeField]
	private TextMesh	meshto;
	
	private void Update()
	{
		if (this.meshfrom == null || this.meshto == null)
		{
			return;
		}
		if (this.meshto.text != this.meshfrom.text)
		{
			this.meshto.text = this.meshfrom.text;
		}
	}
}
