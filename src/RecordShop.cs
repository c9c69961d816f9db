/*
 * Serializable shop record pairing an id with its Money cost.
 */
using UnityEngine;
using System;


[Serializable]
public class RecordShop {
	
	public string			id;
	public Money 	cost;
	
}
