/*
 * GoalInfo holds one goal's definition (id, tier, weight, reward options, target range, parameter
 * names, conditions) and the state of its current instance. setUp rolls a concrete target and
 * reward from the definition and resets progress. getSerializableObject and
 * parseSerializableObject round-trip that state through a string-keyed dictionary, with numbers
 * written as strings. GoalSet is an abstract base whose LoadDefinition implementations register
 * goals with DailyGoalsManager.Instance through AddGoal.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GoalInfo : System.Object {
	
	/// <summary>
	/// These keys are shared by getSerializableObject and parseSerializableObject; changing one
	/// makes saved dictionaries unreadable to the other.
	/// </summary>
	public const string goal_id_key = "goal_id";
	public const string goal_tier_key = "goal_tier";
	public const string goal_challenge_id_key = "challenge_id";
	public const string goal_goalvalue_key = "goal_goalvalue";
	public const string goal_reward_key = "goal_reward";
	public const string goal_currvalue_key = "goal_currvalue";
	public const string goal_parameters_key = "goal_parameters";
	public const string goal_completed_key = "goal_completed";
	
	public int challengeId;
	[SerializeField] private string _identifier;	
	/// <summary>
	/// Rolled by setUp or restored by parseSerializableObject; the constructor leaves them at zero.
	/// </summary>
	private decimal _goalValue;
	private decimal _currentValue;
	public decimal[] rewards;
	[SerializeField] private int _tier;	
	[SerializeField] private int _weight;
	/// <summary>
	/// Target spec: "5" is fixed, "3-7" an inclusive whole-number range, "10,20,50" a pick from a
	/// list.
	/// </summary>
	[SerializeField] private string range;
	[SerializeField] private GoalUIType _uiType;
	[SerializeField] private bool _firstGoal;
	[SerializeField] private string[] _conditions;
	[SerializeField] private string _description;
	[SerializeField] private string _buttonDescription;
	[SerializeField] private string _defaultDescription;
	[SerializeField] private Dictionary<string, object> _parameters;
	[SerializeField] private List<string> _parameterKeys;
	private decimal _currentReward;

	/// <summary>
	/// A non-empty rewards array replaces the single reward, so rewards always has at least one
	/// entry. Null or empty parameter names are skipped; each other name becomes a key with a null
	/// value and is kept in order in ParameterKeys, and a repeated name throws from Dictionary.Add.
	/// </summary>
	public GoalInfo(string id, int tier, int weight=10, decimal reward=0, decimal[] rewards=null, string range = "1", bool firstGoal = false, GoalUIType uiType = GoalUIType.Text,
		string[] parameters = null, string[] conditions = null, string defaultDescription = "", bool forceTest=false, string buttonDesc="") {
		_identifier = id;
		_tier = tier;
		_weight = weight;
		if(rewards != null && rewards.Length > 0) {
			this.rewards = rewards;
		} else {
			this.rewards = new decimal[]{reward};
		}
		this.range = range;
		_firstGoal = firstGoal;
		_uiType = uiType;
		_defaultDescription = defaultDescription;
		_conditions = conditions;
		_parameters = new Dictionary<string, object>();
		_parameterKeys = new List<string>();
		if(parameters != null && parameters.Length > 0) {
			for(int i = 0; i < parameters.Length; i ++) {
				if(parameters[i] != null && parameters[i].Length > 0) {
					_parameters.Add (parameters[i], null);
					_parameterKeys.Add(parameters[i]);
				}
			}
		}
		this.forceTest = forceTest;
		_buttonDescription = buttonDesc;
	}
	
	public string identifier {
		get {return _identifier;}
	}

	public bool isAvailable {get; set;}
	
	public bool completed {get; set;}

	public int weight {
		get {return _weight;}
	}
	
	public string description {
		get {return _description;}
		set {_description = value;}
	}
	
	public string buttonDescription {
		get {return _buttonDescription;}
		set {_buttonDescription = value;}
	}

	public int tier {
		get {return _tier;}
	}

	public bool firstGoal {
		get { return _firstGoal;}
	}

	public GoalUIType uiType {
		get {return _uiType;}
	}

	public string defaultDescription {
		get { return _defaultDescription;}
	}
	
	public string[] conditions {
		get {return _conditions;}
	}
	
	public Dictionary<string, object> parameters {
		get {return _parameters;}
	}
	
	public decimal currentReward {
		get {return _currentReward;}
	}
	
	public decimal currentGoalValue {
		get {return _goalValue;}
	}
	
	public decimal currentValue {
		get {return _currentValue;}
		set {_currentValue = value;}
	}

	public List<string> ParameterKeys {
		get {return _parameterKeys;}
	}

	public bool forceTest {get; set;}
	
	public void setUp() {
		
		// IndexOf > 0 ignores a dash at position 0, so "-5" falls through and parses as a negative
		// number.
		if(range.IndexOf('-') > 0) {
			string[] steps = range.Split(new char[]{'-'}, 2);
			if(steps.Length == 2) {
				// Integer Random.Range excludes its maximum, so the +1 makes "3-7" yield 3 to 7
				// inclusive; both bounds must be whole numbers.
				_goalValue = UnityEngine.Random.Range(int.Parse (steps[0]), int.Parse (steps[1])+1);
			} 
		} else if(range.IndexOf(',') > 0 ) {
			string[] steps = range.Split(new char[]{','});
			if(steps.Length > 0) {
				// Picks an index from 0 to Length - 1 with equal chance; entries may be decimals.
				int step = UnityEngine.Random.Range(0, steps.Length);
				_goalValue = decimal.Parse(steps[step]);
			}			
		} else {
			_goalValue = decimal.Parse(range);
		}
		
		_currentValue = 0m;
		this.completed = false;
		// The reward is drawn with equal chance from the rewards array.
		this._currentReward = this.rewards[UnityEngine.Random.Range(0, this.rewards.Length)];
	}

	/// <summary>
	/// tier and completed keep their types, the numbers become strings, and parameters is the live
	/// dictionary, not a copy.
	/// </summary>
	public Dictionary<string, object> getSerializableObject() {
		Dictionary<string, object> objectGoalInfo = new Dictionary<string, object>();
		objectGoalInfo.Add (goal_id_key, identifier);
		objectGoalInfo.Add (goal_tier_key, tier);
		objectGoalInfo.Add (goal_challenge_id_key, challengeId.ToString());
		objectGoalInfo.Add (goal_goalvalue_key, _goalValue.ToString());
		objectGoalInfo.Add (goal_currvalue_key, _currentValue.ToString());
		objectGoalInfo.Add (goal_reward_key, _currentReward.ToString());
		objectGoalInfo.Add (goal_completed_key, completed);
		if(_parameters != null) {
			objectGoalInfo.Add (goal_parameters_key, _parameters);
		}
		return objectGoalInfo;
	}

	/// <summary>
	/// If the id is present, it and the tier must match this definition, or an error is logged and
	/// nothing changes. Missing keys leave their fields as they are. Parameters are copied into a
	/// new dictionary, but ParameterKeys is not rebuilt. The completed value must be a boxed bool
	/// for the cast.
	/// </summary>
	public void parseSerializableObject(Dictionary<string, object> objectGoalInfo) {
		if(objectGoalInfo.ContainsKey (goal_id_key)) {
			if(!objectGoalInfo.ContainsKey (goal_tier_key)
			   || objectGoalInfo [goal_id_key].ToString() != identifier 
			   || objectGoalInfo [goal_tier_key].ToString() != tier.ToString()) {
				Debug.LogError ("EV: SerializableObjectInfo does not coincide with GoalInfo Definition");
				return;
			}
		}
		if(objectGoalInfo.ContainsKey (goal_challenge_id_key)) {
			challengeId = int.Parse(objectGoalInfo [goal_challenge_id_key].ToString());
		}
		if(objectGoalInfo.ContainsKey (goal_goalvalue_key)) {
			_goalValue = decimal.Parse(objectGoalInfo [goal_goalvalue_key].ToString());
		}
		if(objectGoalInfo.ContainsKey (goal_currvalue_key)) {
			_currentValue = decimal.Parse(objectGoalInfo [goal_currvalue_key].ToString());
		}
		if(objectGoalInfo.ContainsKey (goal_reward_key)) {
			_currentReward = decimal.Parse(objectGoalInfo [goal_reward_key].ToString());
		}
		if(objectGoalInfo.ContainsKey (goal_parameters_key)) {
			Dictionary<string, object> localParameters = objectGoalInfo [goal_parameters_key] as Dictionary<string, object>;
			if(localParameters != null) {
				_parameters = new Dictionary<string, object>();
				foreach(KeyValuePair<string, object> parameter in localParameters) {
					_parameters.Add (parameter.Key, parameter.Value);
				}
			}
		}
		if(objectGoalInfo.ContainsKey (goal_completed_key)) {
			completed = (bool)objectGoalInfo [goal_completed_key];
		}
	}

	public override string ToString () {
		// rewards[0] exists because the constructor always fills at least one entry.
		return "id:"+identifier+" cid:"+challengeId+" tier:"+tier+" weight:"+weight + " range:"+range + " reward[0]:" + rewards[0];
	}
	
}

/// <summary>
/// Subclasses fill LoadDefinition with AddGoal calls; the manager is looked up on the first AddGoal
/// and reused afterwards.
/// </summary>
public abstract class GoalSet {
	private DailyGoalsManager dgm;

	protected GoalSet() {}
	
	public abstract void LoadDefinition ();
	
	protected void AddGoal(GoalInfo goalInfo) {
		if(dgm == null){
			dgm = DailyGoalsManager.Instance;
		}
		dgm.AddGoal(goalInfo);
	}
}
