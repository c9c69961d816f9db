/*
 * Reparents this object under the object named connectToName when a message equal to a non-empty
 * messageToConnect arrives. If no object has that name, the parent is left unchanged.
 */
using UnityEngine;

public class ObjectConnectTo : ObjBase {
	public string messageToConnect;
	public string connectToName;

	void connectTo() {
		GameObject parObj = GameObject.Find(connectToName);
		if (parObj != null) {
			this.transform.parent = parObj.transform;
		}		
	}

	override protected void CatchMessage (string message) {
		if (messageToConnect != null && messageToConnect.Length > 0 && messageToConnect == message) {
			connectTo();
		}
	}
}
