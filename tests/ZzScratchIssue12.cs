using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ZzScratchIssue12
{
	[Fact]
	public void Scratch() {
		StringWriter w = new StringWriter(); TextWriter old = Console.Out; Console.SetOut(w);
		try {
		TestWorld.Reset();
		GameObject c = new GameObject("camera") { tag = "MainCamera" };
		c.transform.position = new Vector3(0, 0, -100);
		c.AddComponent<Camera>().orthographicSize = 512;
		// FallZ: tap starts it
		GameObject z = new GameObject("z"); z.AddComponent<BoxCollider>().size = new Vector3(100,100,1);
		ObjectFallZ fz = z.AddComponent<ObjectFallZ>(); fz.lifeTime = 1; fz.startSpeed = new Vector3(0,0,5);
		Host.Frame();
		Input.SetMouse(true, new Vector3(384,512,0)); Host.Frame(); Input.SetMouse(false, new Vector3(384,512,0)); Host.Frame();
		Console.WriteLine("fz vel " + z.GetComponent<Rigidbody>().velocity + " mat " + z.GetComponent<Collider>().material);
		Host.Run(1.2f);
		Console.WriteLine("fz gone " + (fz == null));
		// Compensator
		GameObject p = new GameObject("p"); p.transform.rotation = Quaternion.AngleAxis(40, Vector3.forward);
		GameObject ch = new GameObject("ch"); ch.transform.parent = p.transform; ch.AddComponent<ObjectCompensator>();
		Host.Run(0.5f);
		Console.WriteLine("comp " + ch.transform.rotation);
		// DestroyOnFinish with AudioSource
		GameObject f = new GameObject("f"); AudioSource a = f.AddComponent<AudioSource>(); a.clip = (AudioClip)Resources.Load("sounds/sfx"); a.Play();
		ObjectDestroyOnFinish dof = f.AddComponent<ObjectDestroyOnFinish>();
		Host.Run(0.3f); Console.WriteLine("dof alive " + (dof != null)); Host.Run(0.4f); Console.WriteLine("dof gone " + (dof == null));
		GameObject g2 = new GameObject("g2"); g2.AddComponent<AnimatedSprite>(); ObjectDestroyOnFinish dof2 = g2.AddComponent<ObjectDestroyOnFinish>();
		Host.Run(0.2f); Console.WriteLine("dof2 gone " + (dof2 == null));
		// OS
		GameObject os = new GameObject("os"); os.AddComponent<ObjectDestroyOnOS>().onAndroid = true; Host.Frame(); Console.WriteLine("os gone " + (os == null));
		// FollowFinger via message
		ObjBase.initROOT();
		GameObject ff = new GameObject("ff"); ff.transform.parent = ObjBase.ROOT.transform; ObjectFollowFinger fol = ff.AddComponent<ObjectFollowFinger>(); fol.startOnAwake = false; fol.messageToStart = "FF";
		Host.Frame();
		Input.SetMouse(true, new Vector3(484,512,0)); Host.Frame(); Console.WriteLine("ff before " + ff.transform.position);
		fol.SendMessage("FF"); Host.Frame(); Console.WriteLine("ff drag " + ff.transform.position);
		Input.SetMouse(false, new Vector3(484,512,0)); Host.Run(1.2f); Console.WriteLine("ff back " + ff.transform.position);
		// ObjectFall collision + killOutside
		GameObject fb = new GameObject("fb"); fb.AddComponent<BoxCollider>(); ObjectFall of = fb.AddComponent<ObjectFall>(); of.killOutside = true;
		Host.Frame();
		Input.SetAcceleration(new Vector3(0.5f,0,0)); Host.Frame(); Console.WriteLine("grav " + fb.GetComponent<Rigidbody>().useGravity);
		// ChestContent
		GameObject chest = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("chest-content"));
		chest.GetComponent<ChestContent>().Init(new RecordChest { money = new Money { ingame = 5 }, personType = Match3Item.Type.KROSH });
		Host.Frame();
		Console.WriteLine("chest ingame " + ObjBase.findWithNameDeep(chest, "INGAME").activeSelf + " weapon kids " + ObjBase.findWithNameDeep(chest, "WEAPON").transform.childCount);
		} finally { Console.SetOut(old); }
		throw new Exception(w.ToString());
	}
}
