/*
 * Serializable person record with id, visual, localized name and action, and a Type kind.
 */
using UnityEngine;
using System;

[Serializable]
public class RecordPerson {

	public enum Type {
		UNKNOWN,
		TARGET,
		MONSTER,
	}


	public string id;
	public StringLocalized name;

	public string visual;
	public RecordPerson.Type type;

	public StringLocalized action;



}
