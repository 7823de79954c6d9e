/*
 * Scrolls two texture offsets on one material of the owner's renderer every frame. Each offset
 * accumulates its own rate × deltaTime and is applied to the property named by Name1 or Name2. For
 * example, a rate of (0.5, 0) gives an offset of (1, 0) after 2 seconds. materialIndex is never
 * assigned here, so it stays 0 and the first material is used.
 */
using UnityEngine;
using HutongGames.PlayMaker;
/// <summary>
/// 動 態 材 質
/// </summary>
[ActionCategory("zentarenAction")]
[Tooltip("不 需 互 動 的 動 態 材 質")]
public class animTexture : FsmStateAction
{
    [CheckForComponent(typeof(Renderer))]
    [RequiredField]
    public FsmOwnerDefault gameObject;

    //Material number.
    int materialIndex;

    [RequiredField]
    [Tooltip("偏 移 速 度")]
    public Vector2 uvAnimationRate;
    public Vector2 uvAnimationSecondRate;


    GameObject go;

    [Tooltip("_MainTex, _BumpMap, _Detail, _Cube, _Illum, _DecalTex")]
    public FsmString Name1 = "_MainTex";
    public FsmString Name2= "_Detail";

    /// <summary>
    /// These persist across frames and aren't reset on entry, so re-entering the state continues
    /// from the last offset.
    /// </summary>
    Vector2 uvOffset01 = Vector2.zero;
    Vector2 uvOffset02 = Vector2.zero;

    public override void Reset()
    {
        //"_MainTex, _BumpMap, _Detail, _Cube, _Illum, _DecalTex"
        uvAnimationRate = Vector2.zero;
        uvAnimationSecondRate = Vector2.zero;
        Name1 = "_MainTex";
        Name2 = "_Detail";
    }

    public override void OnEnter()
    {
        go = Fsm.GetOwnerDefaultTarget(gameObject);
    }


    public override void OnUpdate()
    {
        uvOffset01 += (uvAnimationRate * Time.deltaTime);
        uvOffset02 += (uvAnimationSecondRate * Time.deltaTime);


        // The offsets keep growing while the renderer is disabled, so scrolling resumes at the
        // advanced position rather than where it stopped.
        if (go.renderer.enabled)
        {
            go.renderer.materials[materialIndex].SetTextureOffset(Name1.Value, uvOffset01);
            go.renderer.materials[materialIndex].SetTextureOffset(Name2.Value, uvOffset02);
        }

    }
}
