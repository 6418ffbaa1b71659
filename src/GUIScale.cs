/*
 * Rescales legacy GUITexture and GUIText elements whenever the screen size differs from a stored
 * base resolution. On each GUI pass, OnGUI compares the screen with baseResolution and calls
 * resetScale when they differ. resetScale multiplies insets and offsets by the current/base ratio
 * and derives font sizes from each text's first size. It then stores the current screen as the new
 * base, so the next change scales relative to this one. Separate helpers build centred GUITextures
 * from raw textures, centre texts on their own textures, and refill the element arrays from the
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIScale : MonoBehaviour {

    public Texture2D[] pTexs;
    public GUITexture[] guiTexs;
    public GUIText[] guiTxts;
    private Vector2 screenSize;
    // Each text's first font size and the screen width it was made for.
    private Dictionary<GUIText, Vector2> fontSizes = new Dictionary<GUIText, Vector2>();
    private Vector2 resolutionRatio = Vector2.zero;

    public Vector2 baseResolution;

	// Use this for initialization
	void Start () {

       
        resetScale();

	}
	
	// Update is called once per frame
	void Update () {

	}

    void OnGUI()
    {
        screenSize = new Vector2(Screen.width, Screen.height);
        // resetScale saves the current size as the base, so this fires once per resize rather than
        // every GUI pass.
        if(screenSize != baseResolution)
        {
            resetScale();
        }
    }

    public void resetScale()
    {
        // Empty arrays are filled with every matching object in the scene. Arrays assigned in the
        // inspector are kept.
        if (guiTexs.Length == 0)
        {
            guiTexs = FindObjectsOfType(typeof(GUITexture)) as GUITexture[];
        }

        if (guiTxts.Length == 0)
        {
            guiTxts = FindObjectsOfType(typeof(GUIText)) as GUIText[];
        }

        // A base of 800x600 on a 400x600 screen gives a ratio of (0.5, 1), which halves x
        // positions and widths and leaves vertical values unchanged.
        resolutionRatio = new Vector2(Screen.width / baseResolution.x, Screen.height / baseResolution.y);
        
        foreach (GUITexture guiTex in guiTexs)
        {
            guiTex.pixelInset = new Rect(
                resolutionRatio.x * guiTex.pixelInset.x               
                , resolutionRatio.y * guiTex.pixelInset.y                
                , resolutionRatio.x * guiTex.pixelInset.width
                ,resolutionRatio.y * guiTex.pixelInset.height             );
        }
        foreach(GUIText guiTx in guiTxts)
        {
            // Offsets scale from their current values step by step, unlike font size, which is
            // always derived from the recorded first size.
            guiTx.pixelOffset = new Vector2(resolutionRatio.x * guiTx.pixelOffset.x, resolutionRatio.y * guiTx.pixelOffset.y);            
            // Font size follows only the horizontal ratio and truncates, so 15 * 0.5 = 7.5 becomes
            // 7. It is taken from the first size, so going back to that width gives 15 again.
            if (!fontSizes.ContainsKey(guiTx))
            {
                // The first size and the width it was made for are recorded only once, the first
                // time each text is seen.
                fontSizes[guiTx] = new Vector2(guiTx.fontSize, baseResolution.x);
            }
            guiTx.fontSize = (int)(fontSizes[guiTx].x * Screen.width / fontSizes[guiTx].y);
        }

        Debug.Log(":" + Screen.width + ":" + Screen.height);
         // Makes the next ratio relative to this screen instead of the original base.
         baseResolution = new Vector2(Screen.width, Screen.height);
    }

    public void resetScaleWith(Vector2 bResolution)
    {
        if(guiTexs.Length == 0)
        {
            Debug.Log("textures are not set");
            return;
        }

        // baseResolution is left unchanged here, so calling this twice with the same value scales
        // the textures twice. Texts are not touched.
        resolutionRatio = new Vector2(bResolution.x/baseResolution.x, bResolution.y/baseResolution.y);
        Debug.Log("ratio : " + resolutionRatio);
        
        foreach (GUITexture guiTex in guiTexs)
        {
            if (guiTex == null)
                continue;

            guiTex.pixelInset = new Rect(
                resolutionRatio.x * guiTex.pixelInset.x
                , resolutionRatio.y * guiTex.pixelInset.y
                , resolutionRatio.x * guiTex.pixelInset.width
                , resolutionRatio.y * guiTex.pixelInset.height);
        }

    }

    //textures to GUITexures
    public void createGUITextures()
    {
        foreach (Texture2D tex in pTexs)
        {
            if (tex == null)
                continue;
            GameObject obj = new GameObject("Gui_" + tex.name);
            // Centred in the viewport with zero scale, so pixelInset alone sets the size. A 128x64
            // texture gets an inset of (-64, -32, 128, 64), centred on that point.
            obj.transform.position = new Vector3(0.5f, 0.5f, 0.0f);
            obj.transform.localScale = new Vector3(0.0f, 0.0f, 1);
            GUITexture guiTex = obj.AddComponent<GUITexture>();
            guiTex.texture = tex;
            guiTex.pixelInset = new Rect(-tex.width / 2, -tex.height / 2, tex.width, tex.height);
        }
    }
    public void fixGuiTextsByTexture()
    {
        foreach (GUIText guiTx in guiTxts)
        {
            if (guiTx.guiTexture == null)
                continue;

            // Moves the text to the centre of the inset of the texture on the same object.
            guiTx.pixelOffset
                  = new Vector2(guiTx.guiTexture.pixelInset.x + guiTx.guiTexture.pixelInset.width / 2.0f, guiTx.guiTexture.pixelInset.y + guiTx.guiTexture.pixelInset.height / 2.0f);

        }
    }

    public void scanAll()
    {
        // Replaces any arrays assigned in the inspector with every match in the scene.
        guiTexs = FindObjectsOfType(typeof(GUITexture)) as GUITexture[];
        guiTxts = FindObjectsOfType(typeof(GUIText)) as GUIText[];
    }
    
}
