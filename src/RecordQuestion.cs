/*
 * Serializable question record: localized question and answer, an answer visual and two audio
 * names.
 */
using UnityEngine;
using System;

[Serializable]
public class RecordQuestion {
	
	public StringLocalized question;
	public StringLocalized answer;
	
	public string answerVisual;
	public string askAudio;
	public string answerAudio;
	
	
	
}
