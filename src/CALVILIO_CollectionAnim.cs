/*
 * Flies several copies of one sprite along a curve from a source point through a centre point to a
 * destination, passing the three points and a 0 to 1 parameter to
 * CALVILIO_EaseFunction.getBezierCurve each frame. One of the SetCanvas_ methods builds the icons
 * and fills the static childAnimData list with one ChildCanvasData per icon, then sets
 * bCollectAnim so that Update calls DrawCanvas_CollectionAnim every frame until the run ends.
 * Three setups create their own canvas root, which HideCanvas or the last finished icon destroys;
 * the world-space setup puts icons under a caller's object and moves them through anchors instead.
 * The parent, icon array and data list are static, so every instance shares them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Per-icon animation state. fAnimStartTime is the curve parameter that runs from 0 up to 1, at
/// fAnimTime / fAnimTotalTime per second; the scale and anchor fields are only filled by the
/// world-space setup.
/// </summary>
public class ChildCanvasData
{
    public bool bChildAnim = false;
    public float fAnimTotalTime;
    public float fAnimStartTime;
    public float fAnimTime;
    /// <summary>
    /// vSrc, vCenter and vDst are the three points handed to getBezierCurve for the icon's
    /// position, or for its anchors in world space.
    /// </summary>
    public Vector2 vSrc;
    public Vector2 vDst;
    public Vector2 vCenter;
    /// <summary>
    /// Holds the last position computed for a screen-space icon.
    /// </summary>
    public Vector2 vCurrPos;
    public Vector3 vSrcScale;
    public Vector3 vDstScale;
    public Vector3 vCenterScale;
    public Vector3 vCurrScale;

    public Vector2 startPos;
    public Vector2 midPos;
    public Vector2 endPos;
}

public class CALVILIO_CollectionAnim : MonoBehaviour
{
    /// <summary>
    /// Root of the canvas built by the screen-space setups; the world-space setup does not change
    /// it.
    /// </summary>
    public static GameObject GO_ParentObj;
    /// <summary>
    /// Icon objects, indexed in step with childAnimData, so both must hold the same count.
    /// </summary>
    public static GameObject[] GO_ChildObj;

    public static List<ChildCanvasData> childAnimData = new List<ChildCanvasData>();

    /// <summary>
    /// Set by each setup and cleared when the run ends; Update draws only while it is true.
    /// </summary>
    public bool bCollectAnim = false;
    /// <summary>
    /// Chooses the anchor-based placement in DrawCanvas_CollectionAnim and keeps finished icons
    /// hidden instead of destroying them one by one.
    /// </summary>
    public bool bisWorldCanvas = false;

    public static GameObject startObj = null;
    public static GameObject endObj = null;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (bCollectAnim)
        {
            DrawCanvas_CollectionAnim();
        }
    }

    /// <summary>
    /// Destroying the root also destroys every icon under it; icons of a world-space run live under
    /// another object and are left alone.
    /// </summary>
    public void HideCanvas()
    {
        bCollectAnim = false;
        if (GO_ParentObj != null)
        {
            Destroy(GO_ParentObj);
        }
    }

    /// <summary>
    /// Only a world-space run that is still playing is cleaned up here; a screen-space canvas is a
    /// separate scene root and is not destroyed by this component being disabled.
    /// </summary>
    public void OnDisable()
    {
        if (bisWorldCanvas && bCollectAnim)
        {
            bCollectAnim = false;
            for (int i = 0; i < childAnimData.Count; i++)
            {
                Destroy(GO_ChildObj[i]);
            }
        }
    }

    /// <summary>
    /// The curve points are written straight to each icon's transform.position with z set to -1.8,
    /// so they are positions in the canvas's world coordinates; _fWidth and _fHeight size every
    /// icon and sortOrder orders this canvas against others.
    /// </summary>
    public void SetCanvas_CollectionAnimData(Vector2 _vSrc, Vector2 _vCenter, Vector2 _vDst,
                                                float _fTime, float _fTimeDelay, Sprite _pSprite, 
                                                float _fWidth, float _fHeight, int _nTotalCount,int sortOrder=0)
    {
        // Starting a new run first destroys a previous canvas still playing, with its icons, then
        // clears the shared data list.
        HideCanvas();
        bisWorldCanvas = false;
        bCollectAnim = true;
        // The list is static and indexed together with GO_ChildObj, so it must be emptied before
        // the new icons are added.
        childAnimData.Clear();

        GO_ParentObj = new GameObject();
        GO_ParentObj.AddComponent<Canvas>();
        GO_ParentObj.AddComponent<CanvasScaler>();

        // The scaler sizes the UI against a 320 by 480 reference, weighting width and height
        // equally.
        GO_ParentObj.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        GO_ParentObj.GetComponent<CanvasScaler>().referenceResolution = new Vector2(320, 480);
        GO_ParentObj.GetComponent<CanvasScaler>().screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
        GO_ParentObj.GetComponent<CanvasScaler>().matchWidthOrHeight = 0.5f;
        GO_ParentObj.name = "parentCanvas";

        GO_ParentObj.transform.position = new Vector3(0f, 0f, 0f);

        GO_ChildObj = new GameObject[_nTotalCount];
        Canvas canvas = GO_ParentObj.GetComponent<Canvas>();
        canvas.sortingOrder=sortOrder;
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        // With _nTotalCount of 0 no icon is made, so no icon ever finishes and bCollectAnim stays
        // true until HideCanvas is called.
        for (int i = 0; i < _nTotalCount; i++)
        {
            GO_ChildObj[i] = new GameObject();
            GO_ChildObj[i].name = "childcanvas" + i;
            GO_ChildObj[i].transform.parent = GO_ParentObj.transform;
            GO_ChildObj[i].transform.position = new Vector3(0f, 0f, 0f);
            GO_ChildObj[i].AddComponent<Image>();
            GO_ChildObj[i].GetComponent<Image>().sprite = _pSprite;
            GO_ChildObj[i].transform.localScale = new Vector3(1f, 1f, 1f);
            GO_ChildObj[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            GO_ChildObj[i].GetComponent<RectTransform>().sizeDelta = new Vector2(_fWidth, _fHeight);
            ChildCanvasData childData = new ChildCanvasData();
            childData.fAnimStartTime = 0f;
            childData.fAnimTotalTime = _fTime;
            // The rate grows with the index: with _fTime 1 and _fTimeDelay 0.5, icons 0, 1 and 2
            // advance at 1, 1.5 and 2 per second and arrive after 1, 0.67 and 0.5 seconds.
            childData.fAnimTime = _fTime + i * _fTimeDelay;
            childData.vCurrPos = new Vector2(0f, 0f);
            childData.bChildAnim = true;
            childData.vSrc = _vSrc;
            childData.vDst = _vDst;
            childData.vCenter = _vCenter;
            childAnimData.Add(childData);
        }
    }

    /// <summary>
    /// Same as SetCanvas_CollectionAnimData, except each icon also carries a Text child showing
    /// stringVal in fontVal, best-fit between sizes 1 and 20.
    /// </summary>
    public void SetCanvas_CollectionAnimDataWithText(Vector2 _vSrc, Vector2 _vCenter, Vector2 _vDst,
                                                float _fTime, float _fTimeDelay, Sprite _pSprite,
                                                float _fWidth, float _fHeight, int _nTotalCount, string stringVal, Font fontVal, int sortOrder=0)
    {
        HideCanvas();
        bisWorldCanvas = false;
        bCollectAnim = true;
        childAnimData.Clear();

        GO_ParentObj = new GameObject();
        GO_ParentObj.AddComponent<Canvas>();
        GO_ParentObj.AddComponent<CanvasScaler>();

        GO_ParentObj.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        GO_ParentObj.GetComponent<CanvasScaler>().referenceResolution = new Vector2(320, 480);
        GO_ParentObj.GetComponent<CanvasScaler>().screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
        GO_ParentObj.GetComponent<CanvasScaler>().matchWidthOrHeight = 0.5f;
        GO_ParentObj.name = "parentCanvas";

        GO_ParentObj.transform.position = new Vector3(0f, 0f, 0f);

        GO_ChildObj = new GameObject[_nTotalCount];
        Canvas canvas = GO_ParentObj.GetComponent<Canvas>();
        canvas.sortingOrder=sortOrder;
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        for (int i = 0; i < _nTotalCount; i++)
        {
            GO_ChildObj[i] = new GameObject();
            GO_ChildObj[i].name = "childcanvas" + i;
            GO_ChildObj[i].transform.parent = GO_ParentObj.transform;
            GO_ChildObj[i].transform.position = new Vector3(0f, 0f, 0f);
            GO_ChildObj[i].AddComponent<Image>();

            GameObject TextObj = new GameObject();
            TextObj.name = "textObj" + i;
            TextObj.transform.parent = GO_ChildObj[i].transform;
            TextObj.transform.position = new Vector3(0f, 0f, 0f);
            TextObj.AddComponent<Text>();
            TextObj.GetComponent<Text>().text = stringVal;
            TextObj.GetComponent<Text>().font = fontVal;
            TextObj.GetComponent<Text>().resizeTextForBestFit = true;
            TextObj.GetComponent<Text>().resizeTextMinSize = 1;
            TextObj.GetComponent<Text>().resizeTextMaxSize = 20;
            RectTransform rect = TextObj.GetComponent<RectTransform>();
            // The icon is still at the origin here, so this sets the text's offset from its icon;
            // afterwards the text moves with the icon as its child.
            rect.transform.position = new Vector3(11.5f, 15.7f, 0f);
            rect.sizeDelta = new Vector2(28.41f, 8.52f);

            GO_ChildObj[i].GetComponent<Image>().sprite = _pSprite;
            GO_ChildObj[i].transform.localScale = new Vector3(1f, 1f, 1f);
            GO_ChildObj[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            GO_ChildObj[i].GetComponent<RectTransform>().sizeDelta = new Vector2(_fWidth, _fHeight);
            ChildCanvasData childData = new ChildCanvasData();
            childData.fAnimStartTime = 0f;
            childData.fAnimTotalTime = _fTime;
            childData.fAnimTime = _fTime + i * _fTimeDelay;
            childData.vCurrPos = new Vector2(0f, 0f);
            childData.bChildAnim = true;
            childData.vSrc = _vSrc;
            childData.vDst = _vDst;
            childData.vCenter = _vCenter;
            childAnimData.Add(childData);
        }
    }

    /// <summary>
    /// Identical to SetCanvas_CollectionAnimData apart from the canvas render mode, which is Screen
    /// Space - Camera instead of overlay.
    /// </summary>
    public void SetCanvas_CollectionAnimData_CameraSpace(Vector2 _vSrc, Vector2 _vCenter, Vector2 _vDst,
                                                float _fTime, float _fTimeDelay, Sprite _pSprite,
                                                float _fWidth, float _fHeight, int _nTotalCount, int sortOrder=0)
    {
        HideCanvas();
        bisWorldCanvas = false;
        bCollectAnim = true;
        childAnimData.Clear();

        GO_ParentObj = new GameObject();
        GO_ParentObj.AddComponent<Canvas>();
        GO_ParentObj.AddComponent<CanvasScaler>();

        GO_ParentObj.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        GO_ParentObj.GetComponent<CanvasScaler>().referenceResolution = new Vector2(320, 480);
        GO_ParentObj.GetComponent<CanvasScaler>().screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
        GO_ParentObj.GetComponent<CanvasScaler>().matchWidthOrHeight = 0.5f;
        GO_ParentObj.name = "parentCanvas";

        GO_ParentObj.transform.position = new Vector3(0f, 0f, 0f);

        GO_ChildObj = new GameObject[_nTotalCount];
        Canvas canvas = GO_ParentObj.GetComponent<Canvas>();
        canvas.sortingOrder = sortOrder;
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        for (int i = 0; i < _nTotalCount; i++)
        {
            GO_ChildObj[i] = new GameObject();
            GO_ChildObj[i].name = "childcanvas" + i;
            GO_ChildObj[i].transform.parent = GO_ParentObj.transform;
            GO_ChildObj[i].transform.position = new Vector3(0f, 0f, 0f);
            GO_ChildObj[i].AddComponent<Image>();
            GO_ChildObj[i].GetComponent<Image>().sprite = _pSprite;
            GO_ChildObj[i].transform.localScale = new Vector3(1f, 1f, 1f);
            GO_ChildObj[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            GO_ChildObj[i].GetComponent<RectTransform>().sizeDelta = new Vector2(_fWidth, _fHeight);
            ChildCanvasData childData = new ChildCanvasData();
            childData.fAnimStartTime = 0f;
            childData.fAnimTotalTime = _fTime;
            childData.fAnimTime = _fTime + i * _fTimeDelay;
            childData.vCurrPos = new Vector2(0f, 0f);
            childData.bChildAnim = true;
            childData.vSrc = _vSrc;
            childData.vDst = _vDst;
            childData.vCenter = _vCenter;
            childAnimData.Add(childData);
        }
    }

    /// <summary>
    /// The GO_ParentObj parameter hides the static field of the same name, so icons go under the
    /// object passed in and the static root stays as it was. _vSrc, _vCenter and _vDst are anchor
    /// points given as fractions of that parent, while anchor_start, anchor_mid and anchor_end are
    /// the anchoredPosition offsets from them.
    /// </summary>
    public void SetCanvas_CollectionAnimData_WorldSpace(GameObject GO_ParentObj,Vector2 anchor_start, Vector2 anchor_mid, Vector2 anchor_end, Vector2 _vSrc, Vector2 _vCenter, Vector2 _vDst, Vector3 _vSrc_scale, Vector3 _vCenter_scale, Vector3 _vDst_scale, float _fTime,
                                                float _fTimeDelay, Sprite _pSprite, float _fWidth, float _fHeight, int _nTotalCount)
    {
        // Icons of a previous run still playing here are destroyed first, as on disable.
        OnDisable();
        bisWorldCanvas = true;
        bCollectAnim = true;
        childAnimData.Clear();
        
        GO_ChildObj = new GameObject[_nTotalCount];

        for (int i = 0; i < _nTotalCount; i++)
        {
            GO_ChildObj[i] = new GameObject();
            GO_ChildObj[i].name = "childcanvas" + i;
            GO_ChildObj[i].transform.parent = GO_ParentObj.transform;
            GO_ChildObj[i].AddComponent<Image>();
            GO_ChildObj[i].GetComponent<Image>().sprite = _pSprite;
            // Each icon starts at _vSrc_scale; the three scale values are kept in its
            // ChildCanvasData.
            GO_ChildObj[i].transform.localScale = _vSrc_scale;
            GO_ChildObj[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
            GO_ChildObj[i].GetComponent<RectTransform>().sizeDelta = new Vector2(_fWidth, _fHeight);

            ChildCanvasData childData = new ChildCanvasData();
            childData.fAnimStartTime = 0f;
            childData.fAnimTotalTime = _fTime;
            childData.fAnimTime = _fTime + i * _fTimeDelay;
            childData.vCurrPos = new Vector2(0f, 0f);

            childData.vSrcScale = _vSrc_scale;
            childData.vCenterScale = _vCenter_scale;
            childData.vDstScale = _vDst_scale;

            childData.vCurrScale = _vSrc_scale;

            childData.vSrc = _vSrc;
            childData.vCenter = _vCenter;
            childData.vDst = _vDst;

            childData.startPos = anchor_start;
            childData.midPos = anchor_mid;
            childData.endPos = anchor_end;

            childData.bChildAnim = true;
            childAnimData.Add(childData);
        }

    }

    /// <summary>
    /// True once the screen-space parent has no children left, or has been destroyed or was never
    /// set.
    /// </summary>
    public bool GetCanvasAnimStatus()
    {
        if (GO_ParentObj == null || GO_ParentObj.transform.childCount==0)
        {
            return true;
        } else
        {
            return false;
        }
    }

    /// <summary>
    /// For a world-space run this turns false when icon 0 finishes; with a positive _fTimeDelay
    /// icon 0 has the lowest rate, so by then every icon has arrived.
    /// </summary>
    public bool GetAnimStatus()
    {
        if (bCollectAnim)
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Advances every active icon by deltaTime times its rate and places it on the curve at that
    /// parameter. Once the parameter reaches 1 the icon is hidden and reset to 0.
    /// </summary>
    public void DrawCanvas_CollectionAnim()
    {
        for (int i = 0; i < childAnimData.Count; i++)
        {
            if (childAnimData[i].bChildAnim)
            {
                // The parameter reaches 1 after fAnimTotalTime / fAnimTime seconds; with
                // fAnimTotalTime 2 and fAnimTime 3 it gains 1.5 per second and finishes in about
                // 0.67 s.
                childAnimData[i].fAnimStartTime += Time.deltaTime * childAnimData[i].fAnimTime / childAnimData[i].fAnimTotalTime;
                if (childAnimData[i].fAnimStartTime >= 1f)
                {
                    GO_ChildObj[i].SetActive(false);
                    childAnimData[i].bChildAnim = false;
                    childAnimData[i].fAnimStartTime = 0f;
                    // Screen-space icons are destroyed as each one arrives; world-space icons stay
                    // hidden until the whole set is destroyed after the loop.
                    if (!bisWorldCanvas)
                    {
                        Destroy(GO_ChildObj[i]);
                    }

                    // The run ends when no icon is still flying; childCount cannot tell, because
                    // Destroy is deferred to the end of the frame and icons may finish together.
                    if (!bisWorldCanvas && !childAnimData.Exists(c => c.bChildAnim))
                    {
                        bCollectAnim = false;
                        Destroy(GO_ParentObj);
                    }
                }
                // The placement below still runs on the frame an icon finishes, with the parameter
                // already reset to 0, on an object that is hidden or queued for destruction. World
                // space pins both anchors to the same curve point, so the icon sits at that
                // fraction of its parent, offset by a second curve through the anchor_ points,
                // with its local z forced to -100.
                if (bisWorldCanvas)
                {
                    GO_ChildObj[i].GetComponent<RectTransform>().anchorMin = CALVILIO_EaseFunction.getBezierCurve(childAnimData[i].vSrc, childAnimData[i].vCenter, childAnimData[i].vDst, childAnimData[i].fAnimStartTime);
                    GO_ChildObj[i].GetComponent<RectTransform>().anchorMax = CALVILIO_EaseFunction.getBezierCurve(childAnimData[i].vSrc, childAnimData[i].vCenter, childAnimData[i].vDst, childAnimData[i].fAnimStartTime);
                    GO_ChildObj[i].GetComponent<RectTransform>().anchoredPosition = CALVILIO_EaseFunction.getBezierCurve(childAnimData[i].startPos, childAnimData[i].midPos, childAnimData[i].endPos, childAnimData[i].fAnimStartTime);
                    GO_ChildObj[i].GetComponent<RectTransform>().localPosition = new Vector3(GO_ChildObj[i].GetComponent<RectTransform>().localPosition.x,GO_ChildObj[i].GetComponent<RectTransform>().localPosition.y, -100);
                }
                else
                {
                    // Screen space writes the curve point as the icon's world position at a fixed
                    // z of -1.8.
                    childAnimData[i].vCurrPos = CALVILIO_EaseFunction.getBezierCurve(childAnimData[i].vSrc, childAnimData[i].vCenter, childAnimData[i].vDst, childAnimData[i].fAnimStartTime);
                    GO_ChildObj[i].transform.position = new Vector3(childAnimData[i].vCurrPos.x, childAnimData[i].vCurrPos.y, -1.8f);
                }
            }
        }
        // A world-space run ends when icon 0 finishes: every icon, finished or not, is destroyed
        // and bCollectAnim is cleared.
        if(bisWorldCanvas && !childAnimData[0].bChildAnim)
        {
            for(int i = 0; i < childAnimData.Count; i++)
            {
                Destroy(GO_ChildObj[i]);
            }
            bCollectAnim = false;
        }
    }
}
