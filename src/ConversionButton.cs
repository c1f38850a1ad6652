using UnityEngine;

public class ConversionButton : MonoBehaviour
{

    public bool IsSinus;
    public float speed;

    private Transform mytransform;

	// Use this for initialization
	public void Awake ()
	{
	    mytransform = transform;
	}
	
	// Update is called once per frame
	private void Update () 
    {
        // Scale pulses between 1.0 and 1.1; IsSinus picks sine or cosine, so the two settings
        // pulse out of phase.
        var value = 1.05f + (IsSinus ? Mathf.Sin(Time.time * speed) : Mathf.Cos(Time.time * speed))*0.05f;
        mytransform.localScale = new Vector3(value, value, value);
	}
}
