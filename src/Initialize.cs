using UnityEngine;

public class Initialize : MonoBehaviour
{
    public bool IsDebug = false;

    // Use this for initialization
    void Start()
    {
        // Ads are started, and optionally put in debug mode, before the main scene loads.
        AdsManager.Start();
        
        if (IsDebug)
        {
            AdsManager.Debug();
        }

        Application.LoadLevel("Main");
    }
	
    // Update is called once per frame
    void Update()
    {
		
    }
}
