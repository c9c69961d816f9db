/*
 * Serializable page record holding only an id and a visual.
 */
using UnityEngine;
using System;


[Serializable]
public class RecordPage
{
	public string id;
	public string visual;
}
