/*
 * Caches this object's Animator in the public Anim field when it starts.
 */
using UnityEngine;

public class Enemy_Animation : MonoBehaviour

{
    public Animator Anim;

    private void Start()
    {
        Anim = GetComponent<Animator>();
    }
}
