/*
 * Base component whose IsActive shows, hides or reports the serialized body object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BodyBase : MonoBehaviour
{
    [SerializeField]
    protected GameObject body = null;

    public virtual bool IsActive { set { body.SetActive(value); } get { return body.activeSelf; } }
}
