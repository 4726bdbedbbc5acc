/*
 * String ids for player actions and their ability variants, grouped by kind: move, pass, shoot,
 * tackle, dribble, save and skill. AbilityType holds the base kinds. Each per-kind class holds its
 * variants, and the plain variant in each class reuses its kind's string. For example,
 * ShootId.Shot and AbilityType.Shoot are both "shoot", so comparing against either one gives the
 * same result.
 */
using System.Collections.Generic;

/// <summary>
/// Base action kinds. Block, Ability and None are declared here but left out of
/// BaseAbilitiesIdList.
/// </summary>
public class AbilityType {

    public const string Move = "move";
	public const string Pass = "pass";
	public const string Shoot = "shoot";
	public const string Tackle = "tackle";
	public const string Dribble = "dribble";
	public const string Block = "block";
	public const string Save = "save";
	public const string Ability = "ability";
	public const string None = "none";

	/// <summary>
	/// Builds a new list on every read, so a caller can change its copy without affecting anyone
	/// else. It always holds the same six ids in a fixed order: Move, Pass, Shoot, Tackle, Dribble,
	/// Save.
	/// </summary>
	public static List<string> BaseAbilitiesIdList {
		get {
			List<string> baseAbilitiesIdList = new List<string> ();
            baseAbilitiesIdList.Add(Move);
			baseAbilitiesIdList.Add(Pass);
			baseAbilitiesIdList.Add(Shoot);
			baseAbilitiesIdList.Add(Tackle);
			baseAbilitiesIdList.Add(Dribble);
			baseAbilitiesIdList.Add(Save);

			return baseAbilitiesIdList;

		}
	}

}

/// <summary>
/// Move variants. Move has the same value as AbilityType.Move.
/// </summary>
public class MoveId {


    public const string Move = "move";

    public const string Teleport = "teleport";
}

/// <summary>
/// Pass variants. PassId.Pass equals AbilityType.Pass.
/// </summary>
public class PassId {

	public const string Pass = "pass";
	public const string ToxicPass = "toxicPass";
	public const string IcePass = "icePass";
	public const string DrowsyPass = "drowsyPass";
	public const string QuietPass = "quietPass";
	public const string RawPass = "rawPass";

}

public class ShootId {

	public const string Shot = "shoot";	
	public const string SuperShot = "superShot";
	public const string MegaShot = "megaShot";
	public const string ToxicShot = "toxicShot";
	public const string IceShot = "IceShot";
	public const string PhantomShot = "phantomShot";
	public const string DeathShot = "deathShot";
	public const string HelixShot = "helixShot";
	public const string HawthornShot = "hawthornShot";
	public const string LightningShot = "lightningShot";
	public const string TornadoShot = "tornadoShot";
	public const string EtherealShot = "etherealShot";
}


/// <summary>
/// Tackle variants. TackleId.Tackle equals AbilityType.Tackle.
/// </summary>
public class TackleId {

	public const string Tackle = "tackle";
	public const string ToxicTackle = "toxicTackle";
	public const string IceTackle = "iceTackle";
	public const string DrowsyTackle = "drowsyTackle";
	public const string QuietTackle = "quietTackle";
	public const string RawTackle = "rawTackle";
	public const string LongTackle = "longTackle";



}

public class DribbleId {

	public const string Dribble = "dribble";
	public const string DashDribble = "dashDribble";
	public const string LineDribble = "lineDribble";
	public const string DribbleX = "dribbleX";
	public const string StrikingDribble = "strikingDribble";



}


public class SaveId {

	public const string Save = "save";
	public const string SuperSave = "superSave";
	public const string MegaSave = "megaSave";
	public const string SecureSave = "secureSave";
	public const string HolySave = "holySave";
	public const string ThunderSave = "thunderSave";


}

/// <summary>
/// Skill ids. None of them appear in BaseAbilitiesIdList.
/// </summary>
public class SkillId {

	public const string Regenerate  = "regenerate";
	public const string Deception = "deception";
	public const string Haste = "haste";
	public const string Barrier = "barrier";
}
