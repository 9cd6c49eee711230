/*
 * Spawns effect prefabs and retires them on a per-frame schedule. Each public Play overload
 * forwards to the private Play, which builds an EffectData and starts its Show coroutine. Show
 * loads the prefab through EffectSys.Load into the shared effectResources cache, then instantiates
 * and places it. It works out a lifetime and only then adds the inactive effect to useEffectList.
 * Each frame, DoCheckEffect activates effects whose start time has come and moves expired or
 * returned ones into deadEffectList, and DoEffectsUpdate then destroys those.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectData
{
	/// <summary>
	/// Holds the state behind the Is properties below; each property reads and writes it through
	/// GUtil with its own index from 1 to 8, and Clear sets it to 0.
	/// </summary>
	internal byte flag;
	internal int layer;
	internal float speed;
	internal float startTime;
	internal float lifeTime;
	internal Vector3 position;
	internal Vector3 eularAngle;
	internal Vector3 scale;
	internal GameObject gameObject;
	internal Transform parent;
	internal EffectEndCallback endCallback;
	internal ParticleSystem[] particles;
	internal Animator[] animators;
	internal EShowParticle kind;
	internal ushort useID;


	public bool IsPlaying 
	{ 
		get { return GUtil.GetFlag(flag, 1); } 
		set { flag = GUtil.SetFlag(flag, 1, value); }
	}
	public bool IsDead 
	{ 
		get { return GUtil.GetFlag(flag, 2); } 
		set { flag = GUtil.SetFlag(flag, 2, value); }
	}
	public bool IsLoop 
	{ 
		get { return GUtil.GetFlag(flag, 3); } 
		set { flag = GUtil.SetFlag(flag, 3, value); }
	}
	public bool IsReset 
	{ 
		get { return GUtil.GetFlag(flag, 4); } 
		set { flag = GUtil.SetFlag(flag, 4, value);; }
	}
	public bool IsInScene 
	{ 
		get { return GUtil.GetFlag(flag, 5); } 
		set { flag = GUtil.SetFlag(flag, 5, value);; }
	}
	public bool IsPaused
	{
		get { return GUtil.GetFlag(flag, 6); }
		set { flag = GUtil.SetFlag(flag, 6, value); }
	}
	public bool IsHide
	{
		get { return GUtil.GetFlag(flag, 7); }
		set { flag = GUtil.SetFlag(flag, 7, value); }
	}
	public bool IsOrigin 
	{ 
		get { return GUtil.GetFlag(flag, 8); } 
		set { flag = GUtil.SetFlag(flag, 8, value);; }
	}

	public void ReSetSpeed(float value)
	{
		float oldSpeed = speed;
		speed = value;

		for (int i = 0; i < particles.Length; i++ )
		{
			particles[i].playbackSpeed = speed;
		}

		for (int a = 0; a < animators.Length; a++)
		{
			animators[a].speed = speed;
		}

		float now = Time.time;
		float consume = now - startTime;
		float remaining = lifeTime - consume;
		// Keeps the part of the life already used and stretches only what is left by the ratio of
		// the old speed to the new one. Example: lifeTime 4, 1 s used, speed 1 to 2 gives
		// 1 + 3/2 = 2.5. A value of 0 makes lifeTime infinite. A lifeTime of 0 or less stays endless.
		if (lifeTime > 0)
		{
			lifeTime = consume + remaining * oldSpeed / value;
		}
	}

	/// <summary>
	/// Stops and empties the particles, moves a parented object back under the EffectSys object and
	/// deactivates it; the object itself survives until Clear destroys it.
	/// </summary>
	internal void Deactivate()
	{
		if(particles != null)
		{
			for (int i = 0; i < particles.Length; i++)
			{
				if(particles[i])
				{
					particles[i].Stop();
					particles[i].Clear();
				}
			}	
		}

		if (parent) 
		{
			gameObject.transform.SetParent(EffectSys.Inst.transform);
		}

		if(gameObject)
		{
			gameObject.SetActive(false);
		}
	}

	internal void Clear()
	{
		if(gameObject)
		{
			Object.Destroy(gameObject);
		}

		flag = 0;
		layer = 0;
		speed = 0;
		startTime = 0;
		lifeTime = 0;
		position = Vector3.zero;
		eularAngle = Vector3.zero;
		scale = Vector3.one;
		gameObject = null;
		parent = null;
		endCallback = null;
		particles = null;
		animators = null;
		kind = EShowParticle.UI;
		useID = 0;
	}

	internal void Play()
	{
		IsPaused = false;
		IsHide = false;

		if (gameObject)
		{
			gameObject.SetActive(true);
		}

		if (particles != null)
		{
			for (int i = 0; i < particles.Length; i++)
			{
				if (particles[i])
				{
					particles[i].Play();
				}
			}
		}
	}

	/// <summary>
	/// Stops and clears the particles but leaves the object active; while IsPaused is set, Update
	/// returns early, so the effect is neither started nor ended until Play clears the flag.
	/// </summary>
	internal void Pause()
	{
		if (!IsPaused)
		{
			if (particles != null)
			{
				for (int i = 0; i < particles.Length; i++)
				{
					if (particles[i])
					{
						particles[i].Stop();
						particles[i].Clear();
					}
				}
			}

			IsPaused = true;
		}
	}

	internal void Hide()
	{
		if (!IsHide)
		{
			if (particles != null)
			{
				for (int i = 0; i < particles.Length; i++)
				{
					if (particles[i])
					{
						particles[i].Stop();
						particles[i].Clear();
					}
				}
			}

			if (gameObject)
			{
				gameObject.SetActive(false);
			}

			IsHide = true;
		}
	}
		
	/// <summary>
	/// Drives the two changes DoCheckEffect watches for: a waiting effect turns IsPlaying on once
	/// Time.time reaches startTime, and a playing one with positive lifeTime turns it off once
	/// startTime + lifeTime has passed. Example: startTime 10 and lifeTime 1.25 switch off on the
	/// first frame at or past 11.25.
	/// </summary>
	internal void Update()
	{
		if(IsHide || IsPaused)
		{
			return;
		}

		if(IsPlaying)
		{
			if(lifeTime > 0 && Time.time >= startTime + lifeTime)
			{
				IsPlaying = false;
			}
		}
		else
		{
			if(Time.time >= startTime)
			{
				IsPlaying = true;
			}
		}
	}

	/// <summary>
	/// Because endCallback is nulled after a successful call, it fires at most once; exceptions are
	/// logged rather than rethrown, so EffectEnd still goes on to Deactivate the effect.
	/// </summary>
	internal void DoEndCallback()
	{
		try
		{
			if(endCallback != null)
			{
				endCallback(this);
				endCallback = null;
			}
		}
		catch(System.Exception ex)
		{
			D.log(ex);
		}
	}

	/// <summary>
	/// When effects are enabled in settings or ExEffect accepts this kind and id, it waits for the
	/// prefab. A missing cache entry or empty slot calls endCallback and stops, so the effect never
	/// joins useEffectList. Otherwise an empty EffectBox object is used and lifeTime is later
	/// forced to 0.5.
	/// </summary>
	internal IEnumerator Show()
	{
		bool showeffect = false;
		if(Singleton<SettingSys>.Inst.effectEnable || ExEffect())
		{
			showeffect = true;
			string effectname = GFunction.GetEffectName(kind, useID);
			yield return CoroutineMgr.StartCoroutineEx(EffectSys.Load(effectname)).coroutine;
			Object ob = null;
			if(!EffectSys.effectResources.TryGetValue(effectname, out ob))
			{
				D.log("Load Effect Error! (not find)");
				if(endCallback != null)
				{
					endCallback(this);
				}
				yield break;
			}

			EffectSlot effectObj = ob as EffectSlot;
			if(!effectObj.effect)
			{
				D.log("Load Effect Error! (prefab null)");
				if (endCallback != null)
				{
					endCallback(this);
				}
				yield break;
			}

			gameObject = Object.Instantiate(effectObj.effect) as GameObject;
		}
		else
		{
			gameObject = new GameObject("EffectBox");
		}


		IsInScene = layer == 0;

		particles = gameObject.GetComponentsInChildren<ParticleSystem>();
		animators = gameObject.GetComponentsInChildren<Animator>();
		EffectLifeTime timecheck = gameObject.GetComponent<EffectLifeTime>();
		Transform[] transform = gameObject.GetComponentsInChildren<Transform>();

		Vector3 pos = Vector3.zero;
		Vector3 eul = Vector3.zero;
		Vector3 sca = Vector3.one;

		// Without IsOrigin, the given values are added to the prefab's own transform and set as
		// local values under the parent. Example: prefab scale (1,1,1) plus the default zero scale
		// keeps (1,1,1). IsReset drops the prefab position and angles and zeroes sca, so only the
		// given values apply.
		if(!IsOrigin) 
		{
			if(!IsReset)
			{
				pos = gameObject.transform.position;
				eul = gameObject.transform.eulerAngles;
				sca = gameObject.transform.localScale;
			}
			else
			{
				sca = Vector3.zero;
			}

			if (parent) 
			{
				gameObject.transform.SetParent(parent);
			}
			else
			{
				gameObject.transform.SetParent(EffectSys.Inst.transform);
			}
			gameObject.transform.localPosition = position + pos;
			gameObject.transform.localEulerAngles = eularAngle + eul;
			gameObject.transform.localScale = scale + sca;
		} 
		else  
		{
			// With IsOrigin the offsets go onto the world transform before reparenting. IsReset
			// then sets local position and angles to zero and scale to one, since pos, eul and sca
			// still hold their defaults here.
			gameObject.transform.position += position;
			gameObject.transform.eulerAngles += eularAngle;
			gameObject.transform.localScale += scale;
			if (parent) {
				gameObject.transform.SetParent(parent);
			}
			else{
				gameObject.transform.SetParent(EffectSys.Inst.transform);
			}

			if(IsReset)
			{
				gameObject.transform.localPosition = pos;
				gameObject.transform.localEulerAngles = eul;
				gameObject.transform.localScale = sca;
			}
		}

		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].Stop();
			particles[i].Clear(true);
			particles[i].playbackSpeed = speed;
		}

		for (int a = 0; a < animators.Length; a++)
		{
			animators[a].speed = speed;
		}

		gameObject.layer = layer;
		if(layer != 0)
		{
			for (int i = 0; i < transform.Length; i++)
			{
				transform[i].gameObject.layer = layer;
			}
		}

		// A non-loop lifeTime of 0 comes from an EffectLifeTime component, or else the largest
		// startDelay + startLifetime over the particles, and is then divided by speed. Example:
		// particles of 0.5 + 2 and 0 + 1.5 give 2.5, and speed 2 makes 1.25 seconds.
		if(!IsLoop)  
		{
			if(lifeTime == 0)
			{
				if(timecheck)
				{
					lifeTime = timecheck.LifeTime;
				}
				else
				{
					for(int i = 0; i < particles.Length; i++)
					{
						lifeTime = Mathf.Max(lifeTime, particles[i].startDelay + particles[i].startLifetime);
					}
				}
			}	

			lifeTime = lifeTime / speed;
		}

		for(int i = 0; i < particles.Length; i++)
		{
			particles[i].loop = IsLoop;
		}

		if(!showeffect)
		{
			lifeTime = 0.5f;
		}

		// Left inactive with IsPlaying off; the next DoCheckEffect sees startTime reached, sets
		// IsPlaying and calls Play to activate it.
		startTime = Time.time;
		gameObject.SetActive(false);

		EffectSys.useEffectList.Add(this);
	}

	/// <summary>
	/// These kind and id pairs show even when effects are disabled in settings: UI ids 1 to 10, 21
	/// to 46 and 61 to 68, and Model ids 4030 and 4032.
	/// </summary>
	private bool ExEffect()
	{
		switch(kind)
		{
			case EShowParticle.UI:
				return (useID > 0 && useID < 11) || (useID > 20 && useID < 47) || (useID > 60 && useID < 69);
			case EShowParticle.Model:
				return useID == 4030 || useID == 4032;
			default:
				return false;
		}
	}
}

public class EffectSys : MonoSingleton<EffectSys> 
{
	private static EffectData checkEffectData = null;
	/// <summary>
	/// Keyed by effect name; filled by Load and emptied only by UnLoadAllEffect.
	/// </summary>
	public static Dictionary<string, Object> effectResources = new Dictionary<string, Object>();
	public static List<EffectData> useEffectList = new List<EffectData>();
	public static List<EffectData> deadEffectList = new List<EffectData>();

	/// <summary>
	/// Returns at once for a cached name; otherwise it waits for RMS.LoadEx and caches the result.
	/// A failed load leaves the cache unchanged, so Show then logs not found.
	/// </summary>
	public static IEnumerator Load(string effectName)
	{
		if(effectResources.ContainsKey(effectName))
		{
			yield break;
		}
	
		RMSUnityObject tempObject = new RMSUnityObject();

		yield return CoroutineMgr.StartCoroutineEx(
			RMS.LoadEx<EffectSlot>(effectName, tempObject)).coroutine;

		if(!tempObject.data)
		{
			tempObject.DelObj();
			yield break;
		}

		// Checked again because another Load of the same name may have finished during the yield,
		// and Dictionary.Add throws on a duplicate key.
		if(!effectResources.ContainsKey(effectName))
		{
			effectResources.Add(effectName, tempObject.data);
		}

		tempObject.DelObj();
	}

	/// <summary>
	/// Warms the cache by showing the effect once at y -1000, which then runs through useEffectList
	/// and ends after its computed lifetime; cached names are skipped.
	/// </summary>
	public static IEnumerator PreLoad(EShowParticle kind, ushort particleId)
	{
		if (effectResources.ContainsKey(GFunction.GetEffectName(kind, particleId)))
		{
			yield break;
		}

		EffectData data = new EffectData();
		data.kind = kind;
		data.useID = particleId;
		data.layer = kind == EShowParticle.UI ? 5 : 0;
		data.IsLoop = false;
		data.IsReset = false;
		data.IsOrigin = false;
		data.speed = 1;
		data.position = new Vector3(0, -1000, 0);
		data.eularAngle = Vector3.zero;
		data.scale = Vector3.zero;
		data.parent = null;
		data.endCallback = null;
		data.lifeTime = 0;
		yield return CoroutineMgr.StartCoroutineEx(data.Show());
	}
	
	public void UnLoadAllEffect()
	{
		effectResources.Clear();
	}

	#region api
	/// <summary>
	/// Every public overload fills unused arguments with defaults, speed 1 and lifeTime 0 unless
	/// given.
	/// </summary>
	public EffectData Play(EShowParticle kind, ushort particleId, bool loop, Transform parent) 
	{
		return Play (kind, particleId, 0, loop, parent,
			false, false, Vector3.zero, Vector3.zero, Vector3.zero,
			1, 0, null);
	}

	public EffectData Play(EShowParticle kind, ushort particleId, int layer, bool loop, Transform parent)
	{
		return Play(kind, particleId, layer, loop, parent,
			false, false, Vector3.zero, Vector3.zero, Vector3.zero,
			1, 0, null);
	}

	public EffectData Play(EShowParticle kind, ushort particleId, int layer, bool loop, Transform parent, 
	                              EffectEndCallback callback)
	{
		return Play(kind, particleId, layer, loop, parent, 
		            false, false, Vector3.zero, Vector3.zero, Vector3.zero,
		            1, 0, callback);
	}

	public EffectData Play(EShowParticle kind, ushort particleId, int layer, bool loop, Transform parent, 
	                              float speed, float lifeTime = 0, EffectEndCallback callback = null)
	{
		return Play (kind, particleId, layer, loop, parent, 
		             false, false, Vector3.zero, Vector3.zero, Vector3.zero, 
		             speed, lifeTime, callback);
	}


	public EffectData Play(EShowParticle kind, ushort particleId, bool loop, Vector3 position, 
	                              Vector3 eularAngle, Vector3 scale)
	{
		return Play(kind, particleId, 0, loop, null, 
		            false, false, position, eularAngle, scale,
		            1, 0, null);
	}

	public EffectData Play(EShowParticle kind, ushort particleId, int layer, bool loop, Vector3 position, 
	                              Vector3 eularAngle, Vector3 scale, float speed)
	{
		return Play(kind, particleId, layer, loop, null, 
		            false, false, position, eularAngle, scale,
		            speed, 0, null);
	}

	public EffectData Play(EShowParticle kind, ushort particleId, bool loop, Transform parent, 
	                              bool reset, Vector3 position, Vector3 eularAngle, Vector3 scale)
	{
		return Play(kind, particleId, 0, loop, parent, reset, false, position, eularAngle, scale,
		            1, 0, null);
	}

	public EffectData Play(EShowParticle kind, ushort particleId, bool loop, Transform parent, 
		bool reset, bool origin, Vector3 position, Vector3 eularAngle, Vector3 scale)
	{
		return Play(kind, particleId, 0, loop, parent, reset, origin, position, eularAngle, scale, 
		            1, 0, null);
	}

	public EffectData Play(EShowParticle kind, ushort particleId, Transform parent, Vector3 position, 
	                              Vector3 eularAngle, float speed, float lifeTime, 
	                              bool loop = false, bool reset = false, bool origin = false)
	{
		return Play (kind, particleId, 0, loop, parent, reset, origin, position, eularAngle, Vector3.zero, 
		             speed, lifeTime, null);
	}

	public EffectData Play(EShowParticle kind, ushort particleId, int layer, bool loop, Transform parent, 
		Vector3 scale, float lifeTime, EffectEndCallback callback)
	{
		return Play(kind, particleId, layer, loop, parent, false, false, Vector3.zero, Vector3.zero, scale,
		            1, lifeTime, callback);
	}

	/// <summary>
	/// Returns null for id 0. The returned EffectData may still lack its gameObject and particles,
	/// since Show runs as a coroutine; UI kinds always get layer 5.
	/// </summary>
	private EffectData Play(EShowParticle kind, ushort particleId, int layer, bool loop, Transform parent, 
	                        bool reset, bool origin, Vector3 position, Vector3 eularAngle, Vector3 scale,
	                        float speed, float lifeTime, EffectEndCallback callback)
	{
		if(particleId == 0)
		{
			return null;
		}
	
		EffectData data = new EffectData();
		data.kind = kind;
		data.useID = particleId;
		data.layer = kind == EShowParticle.UI ? 5 : layer;
		data.IsLoop = loop;
		data.IsReset = reset;
		data.IsOrigin = origin;
		data.speed = speed;
		data.position = position;
		data.eularAngle = eularAngle;
		data.scale = scale;
		data.parent = parent;
		data.endCallback = callback;
		data.lifeTime = lifeTime;
		CoroutineMgr.StartCoroutineEx(data.Show());
		return data;
	}

	/// <summary>
	/// Only marks the effect dead; the next DoCheckEffect ends it and runs its callback.
	/// </summary>
	public void Return(EffectData data)
	{
		if(data != null)
		{
			data.IsDead = true;
		}
	}

	/// <summary>
	/// Ending and removal run as separate passes, so useEffectList is never changed while
	/// DoCheckEffect loops over it.
	/// </summary>
	private void Update()
	{
		DoCheckEffect();
		DoEffectsUpdate();
	}

	void DoCheckEffect()
	{
		deadEffectList.Clear();
		for(int i = 0; i < useEffectList.Count; i++)
		{
			checkEffectData = useEffectList[i];
			if(checkEffectData.IsDead)
			{
				EffectEnd(checkEffectData);
				continue;
			}

			if (checkEffectData.IsPlaying)
			{
				checkEffectData.Update();
				if(!checkEffectData.IsPlaying)
				{
					EffectEnd(checkEffectData);
				}
			}
			else
			{
				if(!checkEffectData.IsPlaying)
				{
					checkEffectData.Update();
					if(checkEffectData.IsPlaying)
					{
						checkEffectData.Play();
					}
				}
			}
		}
	}

	void DoEffectsUpdate()
	{
		for(int i = 0; i < deadEffectList.Count; i++)
		{
			checkEffectData = deadEffectList[i];
			useEffectList.Remove(checkEffectData);
			if(checkEffectData.IsDead)
			{
				checkEffectData.Clear();
				checkEffectData = null;
			}
		}
	}

	/// <summary>
	/// The callback runs while the object is still active and parented; removal waits for
	/// DoEffectsUpdate.
	/// </summary>
	void EffectEnd(EffectData dadta)
	{
		dadta.DoEndCallback();
		dadta.Deactivate();
		dadta.IsDead = true;
		deadEffectList.Add(dadta);
	}
	#endregion
}
