/*
 * Shared base for characters. Awake takes a sequential id from the static counter, renames the
 * object, body and clip to it, and finds child objects by name. Update moves the character or
 * knocks it back within map bounds, drains or refills energy, and stretches the line to a thrown
 * dart. Shooting is a cycle: shoot sends the dart out, a second shoot pulls it in, and
 * onCompleteShoot tidies up. Health is held both as Blood (0–3 hearts, possibly fractional) and
 * BloodShit (0–100 points), converted through bloodShitConfig; subclasses react through the
 * abstract last* hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.UI;

namespace miritra.doll
{
	public abstract class Personer : MonoBehaviour
	{
		public enum ActionState
		{
			Idel,

			Moving,
		
			ShootOut,
		
			ShootIn,
		
			Invincible,
		
			Hitted
		}
	
		public enum EnergyState
		{
			Empty,
		
			Plusing,
		
			Full
		}
	
		public bool IsShooting {get;set;}
	
		public int Score {get;set;}
	
		public int Gem {get;set;}
	
		public int Kills {get;set;}
	
		public int Gold {get;set;}
	
		public float Energy {get;set;}
	
		public string Name {get;set;}
	
		public float Blood {get;set;}
	
		public int BloodShit {get;set;}
	
		public int ClipShit {get;set;}
	
		public float ClipScale {get;set;}
	
		public ActionState PersonerState {get;set;}

		[SerializeField]
		public float energyMax = 100;
	
		[SerializeField]
		public float energyPlusSpeed = 5;
	
		[SerializeField]
		public float energyMinusSpeed = 25;

		/// <summary>
		/// Next id to hand out. It is static, so all instances share it; it starts at 100 and goes
		/// up once per Awake.
		/// </summary>
		public static int s_ID = 100;

		protected float _moveSpeed;

		protected Vector3 _moveDirection;

		protected float _moveRotation;

		protected EnergyState _energyState;

		protected bool _isSpeedUp;

		protected int _id;
	
		/// <summary>
		/// Points that fill hearts 1, 2 and 3 (10, 30, 60), which add up to the 100-point cap on
		/// BloodShit.
		/// </summary>
		public Dictionary<int, int> bloodShitConfig;

		protected GameObject _player;

		protected GameObject _body;

		protected GameObject _shaft;

		protected GameObject _clip;

		protected GameObject _line;

		protected GameObject _dart;

		protected GameObject _name;

		protected GameObject _hat;

		protected GameObject _speepupParticle;

		protected Dictionary<int, GameObject> _bloods;

		/// <summary>
		/// Knock-back target that Update slides toward while in the Hitted state.
		/// </summary>
		private Vector3 _hittedPosition;

		protected abstract void lastProgress(float percentage);

		protected abstract void lastShoot();

		protected abstract void lastCompleteShoot();

		protected abstract void lastSetBloods();

		protected abstract void lastSetState(ActionState state);
		
		public abstract void moveEvenHandler(Vector3 direction, float rotation);

		protected void Awake()
		{
			_id = s_ID;

			_moveDirection = Vector3.zero;
			_moveRotation = 0;
			_moveSpeed = Global.moveSpeed;

			Energy = energyMax;
			_energyState = EnergyState.Full;

			_isSpeedUp = false;

			IsShooting = false;

			Score = 0;
			Kills = 0;
			Gold = 0;

			// Three full hearts match 100 points, the sum of bloodShitConfig.
			Blood = 3f;
			BloodShit = 100;
			ClipShit = 0;
			ClipScale = 1f;

			PersonerState = ActionState.Idel;

			_hittedPosition = transform.position;

			Name = "monster." + _id;
			
			bloodShitConfig = new Dictionary<int, int>();
			bloodShitConfig.Add(1, 10);
			bloodShitConfig.Add(2, 30);
			bloodShitConfig.Add(3, 60);
		
			_player = gameObject;
			_body = transform.FindChild("body").gameObject;
			_shaft = transform.FindChild("shaft").gameObject;
			_clip = _shaft.transform.FindChild("clip").gameObject;
			_speepupParticle = transform.FindChild("particle").gameObject;
			_name = transform.FindChild("name").gameObject;
			_hat = transform.FindChild("hat").gameObject;
			_bloods = new Dictionary<int, GameObject>();
			_bloods.Add(1, transform.FindChild("blood").gameObject.transform.Find("blood1").gameObject);
			_bloods.Add(2, transform.FindChild("blood").gameObject.transform.Find("blood2").gameObject);
			_bloods.Add(3, transform.FindChild("blood").gameObject.transform.Find("blood3").gameObject);

			// Start later parses this numeric name back into an int to pick a material.
			string id = _id.ToString();
			_player.name = _body.name = 
				_clip.name = id;
			
			s_ID ++;
		}

		protected void setName()
		{
			_name.GetComponent<TextMesh>().text = Name;
		}

		protected void Start()
		{
			setName();

			// If parsing fails, id stays 0. The modulo cycles through the list: id 103 with 4
			// materials picks index 3.
			int id = 0;
			int.TryParse(gameObject.name, out id);

			List<Material> materialList = PersonersManager.Instance.speedupMaterialList;
			_speepupParticle.GetComponent<ParticleSystemRenderer>().material = materialList[id % materialList.Count];
		}

		protected void OnDestroy()
		{
			if(_dart)
			{
				Destroy(_dart);
			}

			if(_line)
			{
				Destroy(_line);
			}
		}

		protected void rotate()
		{
			// Slerp clamps its factor to 1, and 60 × deltaTime reaches 1 at about 60 fps, so the
			// shaft then snaps straight to the target angle.
			_shaft.transform.rotation 
				= Quaternion.Slerp(_shaft.transform.rotation, Quaternion.Euler(new Vector3(0, 0, _moveRotation)), 60f * Time.deltaTime);
		}
		
		protected void Update()
		{
			if(!IsShooting && _moveRotation != 0)
			{
				rotate();
			}
			
			// Knock-back overrides normal movement. The character slides toward _hittedPosition
			// and returns to Idel once within 0.2 units.
			if(PersonerState == ActionState.Hitted)
			{
				transform.position = Vector3.Slerp(transform.position, _hittedPosition, Global.quickMoveSpeed * Time.deltaTime);
				if(Vector3.Distance(transform.position, _hittedPosition) <= 0.2f)
				{
					PersonerState = ActionState.Idel;
				}
			}
			else
			{
				// Movement is allowed when not shooting, or while the dart is pulled back
				// (ShootIn). The new position is clamped to the map rectangle.
				if(!IsShooting 
					|| (IsShooting && PersonerState == ActionState.ShootIn))
				{
					if(_moveDirection.magnitude != 0)
					{
						Vector3 position = transform.position + _moveDirection * _moveSpeed * Time.deltaTime;
						position.x = Mathf.Clamp(position.x, Global.mapMinX, Global.mapMaxX);
						position.y = Mathf.Clamp(position.y, Global.mapMinY, Global.mapMaxY);
						transform.position = position;
					}
				}
			}

			updateEnergy();
			
			// The line endpoints follow the dart and this character only while both objects exist.
			if(IsShooting && _dart && _line)
			{
				_line.GetComponent<Line>().setPoint(_dart.transform.position, transform.position);
			}
		}

		public void FadeOut(float fadetime)
		{
			StopAllCoroutines();
			StartCoroutine(Fade(fadetime, 1));
		}
		
		/// <summary>
		/// Raises body and clip alpha from 0 to 1 over fadeTime, using unscaled time so it still
		/// runs when the time scale is 0.
		/// </summary>
		IEnumerator Fade(float fadeTime, float toValue)
		{
			float elapsedTime = 0.0f;
			while (elapsedTime < fadeTime)
			{
				elapsedTime += Time.unscaledDeltaTime;
				float alpha = Mathf.Clamp01(elapsedTime / fadeTime);
				_body.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, alpha);
				_clip.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, alpha);
				yield return null;
			}
		}

		/// <summary>
		/// StopAllCoroutines cancels any fade or earlier twinkle first, so two coroutines never set
		/// the colour at once. The character then starts four twinkle cycles.
		/// </summary>
		public void setInvincible()
		{
			lastSetState(ActionState.Invincible);
			
			PersonerState = ActionState.Invincible;
			_body.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.4f);
			_clip.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.4f);
			
			StopAllCoroutines();
			StartCoroutine(twinkle(4));
		}

		public void setHitted(Vector3 direction)
		{
			PersonerState = ActionState.Hitted;
			// The target is 2.75 units along the hit direction, clamped to the map. For example,
			// pushed right from mapMaxX - 1, x ends at mapMaxX.
			_hittedPosition = transform.position + direction.normalized * 2.75f;

			_hittedPosition.x = Mathf.Clamp(_hittedPosition.x, Global.mapMinX, Global.mapMaxX);
			_hittedPosition.y = Mathf.Clamp(_hittedPosition.y, Global.mapMinY, Global.mapMaxY);
		}
		
		/// <summary>
		/// Each cycle ramps alpha up over 0.3 s and back down, and the clamp keeps it from dropping
		/// below 0.4. After all cycles the state returns to Idel at full opacity and the subclass
		/// is told.
		/// </summary>
		IEnumerator twinkle(int twinkleTimes = 3)
		{
			float fadeTime = 0.3f;

			int times = 0;
			while(times < twinkleTimes)
			{
				float elapsedTime = 0.0f;
				while (elapsedTime <= fadeTime)
				{
					elapsedTime += Time.unscaledDeltaTime;
					float temp = Mathf.Clamp01(elapsedTime / fadeTime);
					float alpha = Mathf.Clamp(temp, 0.4f, 1f);
					_body.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, alpha);
					_clip.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, alpha);
					yield return null;
				}
				
				while (elapsedTime >= 0f)
				{
					elapsedTime -= Time.unscaledDeltaTime;//减去上一帧用的时长
					float temp = Mathf.Clamp01(elapsedTime / fadeTime);
					float alpha = Mathf.Clamp(temp, 0.4f, 1f);
					_body.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, alpha);
					_clip.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, alpha);
					yield return null;
				}
				
				times ++;
				yield return null;
			}
			
			PersonerState = ActionState.Idel;
			_body.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
			_clip.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
			lastSetState(ActionState.Idel);
		}

		/// <summary>
		/// Empty at 0 or below, Full at energyMax or above, otherwise Plusing.
		/// </summary>
		void updateEnergyState()
		{
			if(Energy <= 0)
			{
				_energyState = EnergyState.Empty;
			}
			else if(Energy >= energyMax)
			{
				_energyState = EnergyState.Full;
			}
			else
			{
				_energyState = EnergyState.Plusing;
			}
		}
		
		void updateEnergy()
		{
			// While sped up, energy drains at energyMinusSpeed per second and progress is reported
			// as negative; once the state is Empty, speed-up turns off. Otherwise energy refills
			// and stops updating when Full. With the defaults, a full 100 drains in 4 s and
			// refills from 0 in 20 s.
			if(_isSpeedUp)
			{
				if(_energyState == EnergyState.Empty)
				{
					speedup(false);
				}
				else
				{
					Energy = Mathf.Clamp(Energy - energyMinusSpeed * Time.deltaTime, 0f, energyMax);
					updateEnergyState();
					lastProgress(-Energy/energyMax);
				}
			}
			else
			{
				if(_energyState == EnergyState.Full)
				{
					return;
				}
		
				Energy = Mathf.Clamp(Energy + energyPlusSpeed * Time.deltaTime, 0f, energyMax);
				updateEnergyState();
				lastProgress(Energy/energyMax);
			}
		}

		/// <summary>
		/// The particle starts only if stopped and stops only if playing, so repeated calls don't
		/// restart it.
		/// </summary>
		public void speedup(bool sp)
		{
			_isSpeedUp = sp;
			_moveSpeed = sp ? Global.quickMoveSpeed : Global.moveSpeed;

			if(sp && _speepupParticle.GetComponent<ParticleSystem>().isStopped)
			{
				_speepupParticle.GetComponent<ParticleSystem>().Play();
			}
			else if(!sp && _speepupParticle.GetComponent<ParticleSystem>().isPlaying)
			{
				_speepupParticle.GetComponent<ParticleSystem>().Stop();
			}
		}

		public void shoot(int shoot)
		{
			// Invincible characters can't shoot. The first call hides the clip and spawns a dart
			// at it plus a line. A later call while shooting switches ShootOut to ShootIn and
			// tells the dart to return, so _dart must exist by then.
			if(PersonerState == ActionState.Invincible)
			{
				return;
			}
		
			if(!IsShooting)
			{
				IsShooting = true;
				PersonerState = ActionState.ShootOut;

				_clip.SetActive(false);
				_dart = Instantiate(PersonersManager.Instance.dartPrefab, _clip.transform.position, _clip.transform.rotation, transform.parent);
				_dart.GetComponent<Dart>().shootOut(_player);
				
				_line = Instantiate(PersonersManager.Instance.linePrefab, new Vector3(0, 0, -1), Quaternion.identity, transform.parent);
			}
			else
			{
				if(PersonerState == ActionState.ShootOut)
				{
					PersonerState = ActionState.ShootIn;
				}
				
				_dart.GetComponent<Dart>().shootIn();
			}

			lastShoot();
		}

		/// <summary>
		/// Nulling the fields after Destroy keeps Update and OnDestroy from using the destroyed
		/// dart and line.
		/// </summary>
		public void onCompleteShoot()
		{
			IsShooting = false;
		
			_clip.SetActive(true);
			
			Destroy(_line);
			Destroy(_dart);
			_line = null;
			_dart = null;

			lastCompleteShoot();
		}

		public void addScore(int num)
		{
			Score += num;
			PersonersManager.Instance.notifyEvent("score", _player);
		}
	
		/// <summary>
		/// A gem adds its count, twice that in score, and the same number of points to health and
		/// clip through addShit.
		/// </summary>
		public void addGem(int num)
		{
			Gem += num; 
			addScore(num*2);
			addShit(num);
		}
	
		/// <summary>
		/// Each kill is worth 20 score.
		/// </summary>
		public void addKills(int num)
		{
			addScore(num * 20);
			Kills += num; 
			PersonersManager.Instance.notifyEvent("kills", _player);
		}
	
		public void addGold(int num)
		{
			Gold += num; 
			PersonersManager.Instance.notifyEvent("gold", _player);
		}
	
		public void addEnergy(float num)
		{
			Energy = Mathf.Clamp(Energy + num, 0f, energyMax);
		}

		protected void setBloods()
		{
			// Heart i gets the first sprite when Blood is at least i, otherwise the second. For
			// example, Blood 2.5 fills hearts 1 and 2 and gives heart 3 the second sprite.
			for(int i = 1; i < 4; i ++)
			{
				if(i <= Blood)
				{
					_bloods[i].GetComponent<SpriteRenderer>().sprite = PersonersManager.Instance.bloodSpriteList[0];
				}
				else
				{
					_bloods[i].GetComponent<SpriteRenderer>().sprite = PersonersManager.Instance.bloodSpriteList[1];
				}
			}

			lastSetBloods();
		}
	
		public void decreaseBlood(int num)
		{
			// Drops any fraction, subtracts num and clamps to 0–3, then rebuilds points from the
			// full hearts. For example, Blood 2.4 hit by 1 gives 1 heart and 10 points. Clip
			// growth is reset.
			Blood = Mathf.Min(Mathf.Max(Mathf.Floor(Blood) - num, 0), 3);
	
		 	BloodShit = 0;
			for(int i = 1; i <= Blood; i ++)
			{
				BloodShit += bloodShitConfig[i];
			}
			
			setBloods();
			
		 	ClipShit = 0;
			setClipScale();
		}
	
		public void addShit(int num)
		{
			// Points are capped at 100 and then poured into hearts in order. For example, 55
			// points fill heart 1 (10) and heart 2 (30) and give 15/60 of heart 3, so Blood is
			// 2.25.
			BloodShit = Mathf.Min(BloodShit + num, 100);
		
			Blood = 0;
			int tempShit = BloodShit;
			for(int i = 1; i < 4; i ++)
			{
				if(tempShit >= bloodShitConfig[i])
				{
					Blood += 1;
					tempShit = tempShit - bloodShitConfig[i];
				}
				else
				{
					Blood += tempShit*1f/bloodShitConfig[i];
					tempShit = 0;
				}
			}
			
			setBloods();

			ClipShit = Mathf.Min(ClipShit + num, 100);
			setClipScale();
		}

		protected int setClipScale()
		{
			// Every 20 clip points add 0.2 to the scale and move the clip 0.03 further out. For
			// example, 45 points give 2 steps, scale 1.4 and x 0.78. The transform changes only
			// when the scale differs; the step count is returned.
			int plused = ClipShit/20;
			float scale = 1f + 0.2f*plused;
			if(scale != ClipScale)
			{
				ClipScale = scale;
				_clip.transform.localScale = new Vector3(ClipScale, ClipScale, 1f);
				_clip.transform.localPosition = new Vector3(0.72f + plused*0.03f, 0f, 0f);
			}
			
			return plused;
		}

		public void showHat(bool isShow)
		{
			_hat.SetActive(isShow);
		}
	}
}
