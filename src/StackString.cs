/*
 * Marks a stack of strings serializable, adding no members to Stack<string>.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class StackString : Stack<string> {
	
}
