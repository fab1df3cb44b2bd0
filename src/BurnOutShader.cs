/*
 * Plays a timed burn-out effect over the renderers found beneath this object, then destroys the
 * object. Start caches the shader property id and collects every Renderer on descendants; the root
 * object's own renderer is not included. While burnedMesh is true, Update gives each collected
 * renderer burnOutMat and drives _BurnOut upward. After five seconds of burning it clears
 * burnedMesh and schedules destruction ten seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class BurnOutShader : MonoBehaviour
{
    List<MeshRenderer> meshRenderer = new List<MeshRenderer>();
    List<SkinnedMeshRenderer> skinMeshRender = new List<SkinnedMeshRenderer>();
    List<Renderer> allRenderer = new List<Renderer>();
    int BurnoutID;

    public Material burnOutMat;
    public bool burnedMesh;
    public float burnOuTime;
    private float burningTime;

    private void Start()
    {
        BurnoutID = Shader.PropertyToID("_BurnOut");

        GetChildRecursive(gameObject);
    }

    private void Update()
    {
       if (burnedMesh)
        {
            burningTime = burningTime + Time.deltaTime;
            if (burningTime > 5f)
            {
                burnedMesh = false;
                Invoke("DestoryThis", 10f);
            }
            for (int i = 0; i < allRenderer.Count; i++)
            {
                allRenderer[i].material = burnOutMat;
                // Lerp clamps its factor to 0–1. With burnOuTime 0.5, the value reaches 1 after
                // one second and holds at 2 from two seconds on.
                allRenderer[i].material.SetFloat(BurnoutID, Mathf.Lerp(0f, 2f, burnOuTime * burningTime));
            }
        }
    }
    
    void GetChildRecursive(GameObject obj)
    {
        if (null == obj)
            return;

        foreach (Transform child in obj.transform)
        {
            if (null == child)
                continue;

            if (child.GetComponent<Renderer>())
                allRenderer.Add(child.GetComponent<Renderer>());

            GetChildRecursive(child.gameObject);
        }
    }

    void DestoryThis ()
    {
        Destroy(gameObject);
    }
}
