/*
 * Unity components for a bronze coin pickup, a text fade, short-lived particle effects and a
 * spinning marker, plus a holder that pairs decoration property data with a timestamp. The coin
 * builds on Coin: it spins only while the player is within 4 units, and on player contact it adds
 * its value to the saved coin total, refreshes the HUD, counts itself and plays a sound. Particle
 * helpers stop emission after three seconds and destroy their object, or its parent, once no
 * particles remain.
 */
using System;
using System.Collections;
using UnityEngine;

public class DecorationPropsSerializer
{
	public System.Collections.Hashtable propsData { get; set; }

	public System.DateTime appPauseTime { get; set; }

	public DecorationPropsSerializer()
	{
	}

	public DecorationPropsSerializer(System.Collections.Hashtable props)
	{
		propsData = props;
		// Records construction time as the pause time; the parameterless constructor leaves both
		// properties at their defaults.
		appPauseTime = System.DateTime.Now;
	}
}

public class fadeOutText : MonoBehaviour
{
	private float fadeSpeed = 0.01f;

	private bool fadeIn;

	private bool fadeOut;

	private float minAlpha;

	private float maxAlpha = 1f;

	private Color color;

	private void Awake()
	{
		color = GetComponent<Renderer>().material.color;
	}

	private void Start()
	{
		fadeOut = true;
	}

	private void Update()
	{
		// Alpha drops 0.01 per frame, so from 1 it reaches 0 after about 100 frames, and the fade
		// speed depends on frame rate.
		if (fadeOut && color.a > minAlpha)
			FadeOut();
		// Color is a struct copy, so the changed alpha must be written back to the material every
		// frame.
		GetComponent<Renderer>().material.color = color;
	}

	private void FadeOut()
	{
		color.a -= fadeSpeed;
	}
}

public class Collectible : MonoBehaviour
{
	protected SphereCollider collectibleCollider;

	protected int currencyValue;

	protected int rotationfactor;

	public SphereCollider accessCollider => collectibleCollider;

	public virtual void showEffect()
	{
	}

	public void initializeParameters(int value)
	{
		collectibleCollider = GetComponent<SphereCollider>();
		// Rotation rate in degrees per second, scaled by deltaTime where subclasses rotate.
		rotationfactor = 80;
		currencyValue = value;
	}
}

public class CoinLevel1 : Coin
{
	private Transform player;

	private void Awake()
	{
		coinInitialize(10, base.transform);
	}

	private void Start()
	{
		player = GameObject.FindWithTag("Player").transform;
	}

	private void LateUpdate()
	{
		// Visibility callbacks toggle enabled, so this check runs only while a camera renders the
		// coin.
		if (isActive && Vector3.Distance(coinTransform.position, player.position) < 4f)
		{
			coinTransform.Rotate(0f, (float)rotationfactor * Time.deltaTime, 0f);
		}
	}

	private void OnTriggerEnter(Collider obj)
	{
		if (obj.CompareTag("Player"))
		{
			UserPrefs.totalCoins += currencyValue;
			UserPrefs.Save();
			GameObject.FindWithTag("Hud").GetComponent<EventHandler>().UpdateLabels();
			Variables.bronzeCoinsCollected++;
			SingeltonBase<SoundManager>.Instance.playCollectibleSound(0);
			// The shared counter is not reset here, so each pickup from the sixth onward calls
			// spawnBronzeCoins.
			if (Variables.bronzeCoinsCollected >= 6)
			{
				GameObject.FindWithTag("Manager").GetComponent<CollectibleSpawnManager>().spawnBronzeCoins();
			}
			showEffect();
			hideCoin();
		}
	}

	private void OnBecameVisible()
	{
		base.enabled = true;
	}

	private void OnBecameInvisible()
	{
		base.enabled = false;
	}
}

public class DestroyChildParticles : MonoBehaviour
{
	private void LateUpdate()
	{
		if (!GetComponent<ParticleSystem>().IsAlive())
		{
			// Destroys the parent, taking the effect's container and its siblings with it.
			UnityEngine.Object.Destroy(transform.parent.gameObject);
		}
	}
}

public class DestroyParticles : MonoBehaviour
{
	private void LateUpdate()
	{
		if (!GetComponent<ParticleSystem>().IsAlive())
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}

public class RotateEffect : MonoBehaviour
{
	private Transform particleTransform;

	private int rotationFactor;

	private void Awake()
	{
		particleTransform = base.transform;
		// The integer Range excludes its maximum, giving 0 or 1, an even choice of spin direction.
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			rotationFactor = 60;
		}
		else
		{
			rotationFactor = -60;
		}
	}

	private void Update()
	{
		particleTransform.Rotate(0f, 0f, (float)rotationFactor * Time.deltaTime);
	}
}

public class StopParticles : MonoBehaviour
{
	private ParticleSystem successEffect;

	private const float stopTime = 3f;

	private void Awake()
	{
		successEffect = GetComponent<ParticleSystem>();
		Invoke("stopParticles", 3f);
	}

	private void stopParticles()
	{
		successEffect.Stop();
	}
}

public class ExclamationMarkController : MonoBehaviour
{
	private Transform exclamationTransform;

	private float rotateSpeed;

	private void Awake()
	{
		exclamationTransform = base.transform;
		rotateSpeed = 20f;
	}

	private void LateUpdate()
	{
		exclamationTransform.Rotate(0f, rotateSpeed * Time.deltaTime, 0f);
	}
}
