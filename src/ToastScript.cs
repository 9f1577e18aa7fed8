/*
 * Shows a toast for three seconds. It is fully visible for 2 s, then background and text fade
 * together and the object deactivates itself after 3 s.
 */
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class ToastScript : MonoBehaviour
{
	private Image ToastBg;

	private Text ToastTxt;
	
	private Color BgClr;

	private Color TxtClr;

	private float ElapsedTime;

	void Awake()
	{
		ToastBg = transform.Find ("ToastBg").GetComponent<Image>();
		
		ToastTxt = transform.Find ("ToastBg").transform.Find ("Tst_Txt").GetComponent<Text>();

		// The starting colours are saved once, so OnEnable can undo a fade from the previous
		// showing.
		BgClr = ToastBg.color;
		
		TxtClr = ToastTxt.color;
	}

	void OnEnable()
	{
		ElapsedTime = 0f;

		ToastBg.color = BgClr;
		
		ToastTxt.color = TxtClr;
	}

	void OnDisable()
	{
		CancelInvoke ();

		ElapsedTime = 0f;
	}

	void Update()
	{
		ElapsedTime += Time.deltaTime;

		if(ElapsedTime > 3f)
		{
			this.gameObject.SetActive (false);
		}

		if(ElapsedTime > 2f)
		{
			// Alpha falls by one per second from 0.75: at 2.5 s it is 0.25, and at 2.75 s it
			// reaches 0.
			ToastBg.color = new  Color(BgClr.r, BgClr.g, BgClr.b, 0.75f - (ElapsedTime - 2f));

			ToastTxt.color = new Color(TxtClr.r, TxtClr.g, TxtClr.b, 0.75f - (ElapsedTime - 2f)); 
		}
	}
	
}
