/*
 * Holds a fixed catalog of the game types and members that Edge modules patch or read. Each entry
 * is tagged with its owning module, its kind, a signature written as text, a status and a purpose.
 * HookTarget is an immutable record, and HookTargets builds every record through its two private
 * factories M and F, which set the kind so the signature text always matches it. The catalog is
 * created once, when HookTargets is first used, and is exposed only as a read-only list. Members
 * are named purely as text here: nothing in these types resolves, checks or patches them.
 */
using System;
using System.Collections.Generic;

// The game members Edge patches and the types it reads.
namespace ZalraRia.Edge.Integration;

/// <summary>
/// Chooses how a target's Signature is read and which form ToString prints. M always sets Method
/// and F always sets Field, so no catalog entry can pair a field kind with a parameter list or the
/// reverse.
/// </summary>
public enum HookKind
{
    /// <summary>
    /// Signature holds the comma separated parameter list, which is empty for a parameterless
    /// member such as Attack.DoMeleeAttack. ToString wraps that list in parentheses.
    /// </summary>
    Method,
    /// <summary>
    /// Signature holds the single field type, and ToString prints it after a colon instead of
    /// inside parentheses.
    /// </summary>
    Field,
}

/// <summary>
/// A status carried on each target exactly as given; no code in these types branches on it, and
/// ToString leaves it out.
/// </summary>
public enum HookStatus
{
    Wired,
    EdgeAdded,
    SourceRemoved,
}

/// <summary>
/// Immutable description of one hook: every property is get-only and is set once in the
/// constructor. Because that constructor is internal, code outside this assembly can read targets
/// from HookTargets.All but cannot create new ones.
/// </summary>
public sealed class HookTarget
{
    /// <summary>
    /// Stores each argument unchanged and checks none of them. Null or empty strings are kept as
    /// they are, and nothing tests that the kind agrees with the signature text. Within this file
    /// that pairing holds only because every target comes from M or F.
    /// </summary>
    internal HookTarget(
        string module,
        string type,
        string member,
        HookKind kind,
        string signature,
        HookStatus status,
        string purpose
    )
    {
        // M and F pass their arguments straight through in this order, inserting the kind fourth,
        // so a catalog line reads module, type, member, signature text, status, purpose.
        Module = module;
        Type = type;
        Member = member;
        Kind = kind;
        Signature = signature;
        Status = status;
        Purpose = purpose;
    }

    /// <summary>
    /// Owning Edge module as a plain string, such as "Slope", "Secondaries" or "Archery". It is the
    /// one naming property ToString omits, so two entries for the same member under different
    /// modules would print identically.
    /// </summary>
    public string Module { get; }

    /// <summary>
    /// Game type name without a namespace. Nested types are joined with "/", as in
    /// "ItemDrop/ItemData/SharedData", and the same spelling is used for types inside signatures.
    /// </summary>
    public string Type { get; }

    /// <summary>
    /// Member name as the game declares it, including the ".ctor" spelling for a constructor, as in
    /// the ZRoutedRpc entry.
    /// </summary>
    public string Member { get; }

    /// <summary>
    /// Set by the factory that built the target, and used by ToString to pick between the method
    /// format and the field format.
    /// </summary>
    public HookKind Kind { get; }

    // Comma separated parameter types for a method (`&` for an out parameter), the field type for a field.
    public string Signature { get; }

    /// <summary>
    /// Passed through unchanged from the factory call; nothing in this file reads it back.
    /// </summary>
    public HookStatus Status { get; }

    /// <summary>
    /// Free text for people reading the catalog. Some purposes also record that another module
    /// relies on the same entry, as the UnequipItem and Projectile.m_ammo entries do. The Quickstep
    /// GetDodgeStaminaUse purpose matches QuickstepRules.StaminaUsageFactor of 0.6.
    /// </summary>
    public string Purpose { get; }

    /// <summary>
    /// Renders the type, member and signature. For a method the signature goes in parentheses:
    /// Character.Damage with "HitData" prints "Character.Damage(HitData)", and an empty signature
    /// prints "Attack.DoMeleeAttack()". For a field the signature follows a colon:
    /// Attack.m_attackHeight with "Single" prints "Attack.m_attackHeight : Single". A null string
    /// prints as empty, because C# string concatenation treats null that way.
    /// </summary>
    public override string ToString() =>
        Type + "." + Member + (Kind == HookKind.Method ? "(" + Signature + ")" : " : " + Signature);
}

/// <summary>
/// Owns the catalog. The two factories keep each kind paired with the matching kind of signature
/// text, and All is the only public member.
/// </summary>
public static class HookTargets
{
    /// <summary>
    /// Builds a method target. The parameters text lists type names separated by commas with no
    /// spaces, uses "/" for nested types, and puts "&amp;" after a by-reference parameter type, as
    /// in "Vector3&amp;,Vector3&amp;" for GetProjectileSpawnPoint. An empty string means the method
    /// takes no parameters.
    /// </summary>
    private static HookTarget M(
        string module,
        string type,
        string member,
        string parameters,
        HookStatus status,
        string purpose
    ) => new(module, type, member, HookKind.Method, parameters, status, purpose);

    /// <summary>
    /// Builds a field target. fieldType is one type name, spelled the same way as method
    /// parameters. Generic types are written as the name, a backtick, the type argument count and
    /// then the arguments, as in "Dictionary`2&lt;String,String&gt;".
    /// </summary>
    private static HookTarget F(
        string module,
        string type,
        string member,
        string fieldType,
        HookStatus status,
        string purpose
    ) => new(module, type, member, HookKind.Field, fieldType, status, purpose);

    /// <summary>
    /// Built once from an array literal grouped by module: Slope, Secondaries, then Quickstep with
    /// the DodgeCancel entries placed among its own, then SwimReequip, LastShield, LoadedCrossbow
    /// and Archery. Array.AsReadOnly wraps that array, and no other reference to it escapes.
    /// Callers therefore see the entries in declaration order but cannot add, remove or replace
    /// any. Where a member serves two modules, as Humanoid.EquipItem and Projectile.OnHit do, it is
    /// listed once, under LastShield and Secondaries respectively.
    /// </summary>
    public static IReadOnlyList<HookTarget> All { get; } =
        Array.AsReadOnly(
            new[]
            {
                // Combat: the geometry seam reads this machine's sweep numbers and the look ray.
                M(
                    "Slope",
                    "Attack",
                    "DoMeleeAttack",
                    "",
                    HookStatus.Wired,
                    "prefix sets the local player's sweep, finalizer restores it"
                ),
                F(
                    "Slope",
                    "Attack",
                    "m_attackHeight",
                    "Single",
                    HookStatus.Wired,
                    "sweep start height"
                ),
                F(
                    "Slope",
                    "Attack",
                    "m_attackOffset",
                    "Single",
                    HookStatus.Wired,
                    "sweep forward offset"
                ),
                F("Slope", "Attack", "m_maxYAngle", "Single", HookStatus.Wired, "Adaptive pitch limit"),
                F(
                    "Slope",
                    "Attack",
                    "m_character",
                    "Humanoid",
                    HookStatus.Wired,
                    "attacker of the melee call"
                ),
                M("Slope", "Character", "GetEyePoint", "", HookStatus.Wired, "look ray origin"),
                M("Slope", "Character", "GetLookDir", "", HookStatus.Wired, "look ray direction"),
                M(
                    "Slope",
                    "Character",
                    "GetCenterPoint",
                    "",
                    HookStatus.Wired,
                    "aimed target vertical offset"
                ),
                F(
                    "Slope",
                    "Character",
                    "m_lastGroundNormal",
                    "Vector3",
                    HookStatus.Wired,
                    "ground slope for Adaptive"
                ),


                // Secondary attacks: the configured source trigger, the ranged launch, and projectile/animation/effect lifecycle seams.
                M(
                    "Secondaries",
                    "Attack",
                    "OnAttackTrigger",
                    "",
                    HookStatus.Wired,
                    "configured source trigger scope"
                ),
                M(
                    "Secondaries",
                    "Attack",
                    "FireProjectileBurst",
                    "",
                    HookStatus.Wired,
                    "ranged preset launch dispatcher"
                ),
                M("Secondaries", "Projectile", "UpdateVisual", "", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M(
                    "Secondaries",
                    "Attack",
                    "Start",
                    "Humanoid,Rigidbody,ZSyncAnimation,CharacterAnimEvent,VisEquipment,ItemDrop/ItemData,Attack,Single,Single",
                    HookStatus.Wired,
                    "pinned native execution and lifecycle adapter"
                ),
                M("Secondaries", "Character", "Awake", "", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "Character", "GetFaction", "", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "Character", "Damage", "HitData", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "Character", "UpdateWalking", "Single", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "Character", "UpdateFlying", "Single", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "Character", "UpdateSwimming", "Single", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "EnemyHud", "LateUpdate", "", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M(
                    "Secondaries",
                    "TextsDialog",
                    "UpdateTextsList",
                    "",
                    HookStatus.Wired,
                    "append the Secondary Attacks Compendium page"
                ),
                M(
                    "Secondaries",
                    "TextsDialog",
                    "ShowText",
                    "TextsDialog/TextInfo",
                    HookStatus.Wired,
                    "refresh the Secondary Attacks page in the current language"
                ),
                M("Secondaries", "Skills", "RaiseSkill", "Skills/SkillType,Single", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "Humanoid", "GetTimeSinceLastAttack", "", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "CharacterAnimEvent", "CustomFixedUpdate", "Single", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "ObjectDB", "Awake", "", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "ObjectDB", "CopyOtherDB", "ObjectDB", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "ZNetScene", "Awake", "", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "ZNetView", "Awake", "", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "SpawnAbility", "Setup", "Character,Vector3,Single,HitData,ItemDrop/ItemData,ItemDrop/ItemData", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "SpawnAbility", "SetupAoe", "Character,Vector3", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "SpawnAbility", "Spawn", "", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "Tameable", "RPC_Command", "Int64,ZDOID,Boolean", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "ZRoutedRpc", ".ctor", "Boolean", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "ZDOMan", "HandleDestroyedZDO", "ZDOID", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "ZDOMan", "Load", "BinaryReader,Version/World", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "ZDOMan", "LoadChunks", "String,FileHelpers/FileSource,Version/World", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "SEMan", "Internal_AddStatusEffect", "Int32,Boolean,Int32,Single,Int16", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "SEMan", "RemoveStatusEffect", "Int32,Boolean", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "SE_Shield", "OnDamaged", "HitData,Character", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "SE_Shield", "IsDone", "", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "Attack", "DoAreaAttack", "", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "Attack", "ProjectileAttackTriggered", "", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "Humanoid", "IsBlocking", "", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "Destructible", "Damage", "HitData", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "MineRock", "Damage", "HitData", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "MineRock5", "Damage", "HitData", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "TreeBase", "Damage", "HitData", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "TreeLog", "Damage", "HitData", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                M("Secondaries", "WearNTear", "Damage", "HitData", HookStatus.Wired, "pinned native execution and lifecycle adapter"),
                F(
                    "Secondaries",
                    "ZRoutedRpc",
                    "m_functions",
                    "Dictionary`2<Int32,RoutedMethodBase>",
                    HookStatus.Wired,
                    "two routed registrations captured and removed only by exact identity"
                ),
                M("Secondaries", "Character", "UseHealth", "Single", HookStatus.Wired, "source Blood Magic health delta award once through native RaiseSkill"),
                M("Secondaries", "Attack", "GetAttackHealth", "", HookStatus.Wired, "Blood Magic maximum health percentage cost"),
                M("Secondaries", "Attack", "GetAttackEitr", "", HookStatus.Wired, "secondary instance eitr cost"),
                M("Secondaries", "Player", "UpdateAttackBowDraw", "ItemDrop/ItemData,Single", HookStatus.Wired, "draw held secondary release"),
                M("Secondaries", "Player", "SetWeaponLoaded", "ItemDrop/ItemData", HookStatus.Wired, "persist reload state"),
                M("Secondaries", "Player", "Update", "", HookStatus.Wired, "hold repeat and sticky input"),
                M("Secondaries", "Player", "AlwaysRotateCamera", "", HookStatus.Wired, "burst aim"),
                M("Secondaries", "Player", "AddAdrenaline", "Single", HookStatus.Wired, "scoped attack adrenaline"),
                M("Secondaries", "Projectile", "Setup", "Character,Vector3,Single,HitData,ItemDrop/ItemData,ItemDrop/ItemData", HookStatus.Wired, "projectile attribution"),
                M("Secondaries", "Projectile", "OnHit", "Collider,Vector3,Boolean,Vector3", HookStatus.Wired, "ricochet piercing and bomb scopes"),
                M("Secondaries", "Aoe", "Setup", "Character,Vector3,Single,HitData,ItemDrop/ItemData,ItemDrop/ItemData", HookStatus.Wired, "bomb area visual scope"),
                M("Secondaries", "EffectList", "Create", "Vector3,Quaternion,Transform,Single,Int32,ZDOID", HookStatus.Wired, "bomb created effect scope"),
                M("Secondaries", "Humanoid", "StartAttack", "Character,Boolean", HookStatus.Wired, "secondary dispatch"),
                F(
                    "Secondaries",
                    "ItemDrop/ItemData/SharedData",
                    "m_secondaryAttack",
                    "Attack",
                    HookStatus.Wired,
                    "source prefab apply restore"
                ),
                F(
                    "Secondaries",
                    "ItemDrop/ItemData/SharedData",
                    "m_attack",
                    "Attack",
                    HookStatus.Wired,
                    "native source primary attack facts"
                ),
                F(
                    "Secondaries",
                    "ItemDrop/ItemData/SharedData",
                    "m_skillType",
                    "Skills/SkillType",
                    HookStatus.Wired,
                    "native source weapon facts"
                ),
                F(
                    "Secondaries",
                    "ItemDrop/ItemData/SharedData",
                    "m_itemType",
                    "ItemDrop/ItemData/ItemType",
                    HookStatus.Wired,
                    "native source weapon facts"
                ),
                F(
                    "Secondaries",
                    "ItemDrop/ItemData/SharedData",
                    "m_ammoType",
                    "String",
                    HookStatus.Wired,
                    "native source crossbow family rule"
                ),
                M(
                    "Secondaries",
                    "Player",
                    "UpdateWeaponLoading",
                    "ItemDrop/ItemData,Single",
                    HookStatus.Wired,
                    "reload weapons keep a loaded shot"
                ),
                M("Secondaries", "KeyHints", "Awake", "", HookStatus.Wired, "owned native hint cells"),
                M("Secondaries", "KeyHints", "UpdateHints", "", HookStatus.Wired, "source keyboard/gamepad hint refresh"),
                M(
                    "Secondaries",
                    "ItemDrop/ItemData",
                    "GetTooltip",
                    "ItemDrop/ItemData,Int32,Boolean,Single,Int32,Boolean",
                    HookStatus.Wired,
                    "source preset descriptions and native readonly costs"
                ),


                // Quickstep: the game's dodge update and the members it reads.
                M(
                    "Quickstep",
                    "Player",
                    "UpdateDodge",
                    "Single",
                    HookStatus.Wired,
                    "quickstep state machine"
                ),
                M("Quickstep", "Player", "OnDeath", "", HookStatus.Wired, "controller cleanup on death"),
                M(
                    "Quickstep",
                    "Player",
                    "OnSneaking",
                    "Single",
                    HookStatus.Wired,
                    "pause sneaking updates during the owned dash"
                ),
                M(
                    "Quickstep",
                    "Player",
                    "GetDodgeStaminaUse",
                    "",
                    HookStatus.Wired,
                    "60 % stamina share"
                ),
                M(
                    "DodgeCancel",
                    "Player",
                    "SetControls",
                    "Vector3,Boolean,Boolean,Boolean,Boolean,Boolean,Boolean,Boolean,Boolean,Boolean,Boolean,Boolean",
                    HookStatus.Wired,
                    "native block input edge and toggle result"
                ),
                M(
                    "DodgeCancel",
                    "Attack",
                    "Stop",
                    "",
                    HookStatus.Wired,
                    "native attack cleanup without refund"
                ),
                F(
                    "DodgeCancel",
                    "Player",
                    "m_cachedFrame",
                    "Int32",
                    HookStatus.Wired,
                    "invalidate attack animation cache"
                ),
                F(
                    "DodgeCancel",
                    "Character",
                    "m_cachedAnimHashFrame",
                    "Int32",
                    HookStatus.Wired,
                    "invalidate native animation-tag cache"
                ),
                F(
                    "Quickstep",
                    "Player",
                    "m_dodgeInvincible",
                    "Boolean",
                    HookStatus.Wired,
                    "dash invincibility"
                ),
                F(
                    "Quickstep",
                    "Player",
                    "m_queuedDodgeTimer",
                    "Single",
                    HookStatus.Wired,
                    "dodge press and roll handoff"
                ),


                // Swim-reequip: hand items hide and show with the swim state.
                M(
                    "SwimReequip",
                    "Humanoid",
                    "UpdateEquipment",
                    "Single",
                    HookStatus.Wired,
                    "scope only the vanilla swim hide call"
                ),
                M(
                    "SwimReequip",
                    "Humanoid",
                    "HideHandItems",
                    "Boolean,Boolean",
                    HookStatus.Wired,
                    "hide caused by swimming"
                ),
                M(
                    "SwimReequip",
                    "Humanoid",
                    "ShowHandItems",
                    "Boolean,Boolean",
                    HookStatus.Wired,
                    "restore after the delay"
                ),
                F(
                    "SwimReequip",
                    "Humanoid",
                    "m_hiddenLeftItem",
                    "ItemDrop/ItemData",
                    HookStatus.Wired,
                    "hidden items"
                ),
                F(
                    "SwimReequip",
                    "Humanoid",
                    "m_hiddenRightItem",
                    "ItemDrop/ItemData",
                    HookStatus.Wired,
                    "hidden items"
                ),
                M("SwimReequip", "Character", "IsSwimming", "", HookStatus.Wired, "swim state"),


                // Last-shield: remember the shield and bring it back to an empty hand.
                M(
                    "LastShield",
                    "Humanoid",
                    "EquipItem",
                    "ItemDrop/ItemData,Boolean",
                    HookStatus.Wired,
                    "remember and bring back the shield"
                ),
                F(
                    "LastShield",
                    "Humanoid",
                    "m_leftItem",
                    "ItemDrop/ItemData",
                    HookStatus.Wired,
                    "left hand empty check"
                ),
                F(
                    "LastShield",
                    "Humanoid",
                    "m_rightItem",
                    "ItemDrop/ItemData",
                    HookStatus.Wired,
                    "equipped weapon"
                ),
                F(
                    "LastShield",
                    "ItemDrop/ItemData",
                    "m_customData",
                    "Dictionary`2<String,String>",
                    HookStatus.Wired,
                    "shield identity key"
                ),
                F(
                    "LastShield",
                    "Player",
                    "m_customData",
                    "Dictionary`2<String,String>",
                    HookStatus.Wired,
                    "player selection key"
                ),


                // Loaded-crossbow: note a loaded crossbow while it leaves the hand, and load it back once it is in hand.
                M("LoadedCrossbow", "Humanoid", "UnequipItem", "ItemDrop/ItemData,Boolean", HookStatus.Wired, "note a loaded crossbow before the game forgets it; EquipItem postfix shares the LastShield entry"),
                M("LoadedCrossbow", "Humanoid", "IsItemEquiped", "ItemDrop/ItemData", HookStatus.Wired, "reload only the weapon still in hand"),
                F("LoadedCrossbow", "Player", "m_weaponLoaded", "ItemDrop/ItemData", HookStatus.Wired, "the game's loaded weapon"),
                F("LoadedCrossbow", "Attack", "m_requiresReload", "Boolean", HookStatus.Wired, "reload weapons only"),
                // Archery module: recoverable arrows and bow zoom.
                M(
                    "Archery",
                    "Attack",
                    "UseAmmo",
                    "ItemDrop/ItemData&",
                    HookStatus.Wired,
                    "postfix earns one recovery credit per arrow the local player paid for"
                ),
                F("Archery", "Attack", "m_weapon", "ItemDrop/ItemData", HookStatus.Wired, "bow check of the paying attack"),
                F("Archery", "Projectile", "m_ammo", "ItemDrop/ItemData", HookStatus.Wired, "arrow type of a stopped projectile; OnHit prefix/postfix shares the Secondaries entry"),
                F("Archery", "Projectile", "m_owner", "Character", HookStatus.Wired, "only the local player's arrows are rolled"),
                F("Archery", "Projectile", "m_didHit", "Boolean", HookStatus.Wired, "one roll when the arrow stops"),
                M("Archery", "GameCamera", "UpdateCamera", "Single", HookStatus.Wired, "postfix narrows the field of view with the bow draw"),
                F("Archery", "GameCamera", "m_fov", "Single", HookStatus.Wired, "the game's field of view"),
                F("Archery", "GameCamera", "m_freeFly", "Boolean", HookStatus.Wired, "free-fly camera left alone"),
                F("Archery", "GameCamera", "m_camera", "Camera", HookStatus.Wired, "main camera"),
                F("Archery", "GameCamera", "m_skyCamera", "Camera", HookStatus.Wired, "sky camera kept in step"),
                M("Archery", "Character", "IsDrawingBow", "", HookStatus.Wired, "bow draw state"),
                M("Archery", "Humanoid", "GetAttackDrawPercentage", "", HookStatus.Wired, "bow draw progress"),
                F("Archery", "Hud", "m_crosshair", "Image", HookStatus.Wired, "draw indicator anchor"),
                M(
                    "Archery",
                    "Attack",
                    "GetProjectileSpawnPoint",
                    "Vector3&,Vector3&",
                    HookStatus.Wired,
                    "Arrows To Crosshair aim direction"
                ),
                M(
                    "Archery",
                    "ItemDrop",
                    "DropItem",
                    "ItemDrop/ItemData,Int32,Vector3,Quaternion",
                    HookStatus.Wired,
                    "spawns the recovered arrow"
                ),
            }
        );
}
