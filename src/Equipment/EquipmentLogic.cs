/*
 * Decides two equipment behaviours without touching the game: remembering and refinding the last
 * shield, and hiding items while swimming, then bringing them back on land. LastShield treats an
 * identity as a GUID in 32-hex-digit form, stores a selection behind a "v1:" prefix, picks an
 * identity no other item holds, and finds the single shield that carries the wanted one.
 * SwimReequip is a small state machine: AllowHide is asked before a hide, Update is polled with
 * the current time, and Configure, PlayerShowed and Reset clear any pending restore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraRia.Edge.Config;

namespace ZalraRia.Edge.Equipment
{
    /// <summary>
    /// Find can match a candidate only if it is a shield, not an offhand crossbow, and has a valid
    /// identity.
    /// </summary>
    public readonly struct ShieldCandidate
    {
        public ShieldCandidate(bool isShield, bool isOffhandCrossbow, string id)
        {
            IsShield = isShield;
            IsOffhandCrossbow = isOffhandCrossbow;
            Id = id;
        }

        public bool IsShield { get; }
        public bool IsOffhandCrossbow { get; }
        public string Id { get; }
    }

    public readonly struct ShieldMatch
    {
        public ShieldMatch(int index, bool duplicate)
        {
            Index = index;
            Duplicate = duplicate;
        }

        /// <summary>Zero-based list index, or -1 when there is no single match.</summary>
        public int Index { get; }
        /// <summary>
        /// True when two or more candidates carry the wanted identity.
        /// </summary>
        public bool Duplicate { get; }
    }

    /// <summary>What was equipped; only a one-handed weapon brings the last shield back.</summary>
    public enum EquippedKind { OneHandedWeapon, Other }

    public static class LastShield
    {
        public const string ItemIdentityKey = "SecondaryAttacks.LastShieldId";
        public const string PlayerSelectionKey = "SecondaryAttacks.LastShieldSelection";
        public const string SelectionVersionPrefix = "v1:";

        /// <summary>
        /// Only the "N" form (32 hex digits, no hyphens or braces) is accepted, and it is rewritten
        /// in lowercase, so an uppercase and a lowercase spelling normalize to the same id. Null
        /// fails, and on failure id is empty.
        /// </summary>
        public static bool TryNormalizeId(string value, out string id)
        {
            if (Guid.TryParseExact(value ?? "", "N", out Guid g))
            {
                id = g.ToString("N");
                return true;
            }
            id = string.Empty;
            return false;
        }

        public static string Selection(string id) => SelectionVersionPrefix + id;

        /// <summary>
        /// Needs the exact, case-sensitive "v1:" prefix followed by a valid N-form id; null or any
        /// other layout returns false with an empty id.
        /// </summary>
        public static bool TryParseSelection(string stored, out string id)
        {
            id = string.Empty;
            return stored != null
                && stored.StartsWith(SelectionVersionPrefix, StringComparison.Ordinal)
                && TryNormalizeId(stored.Substring(SelectionVersionPrefix.Length), out id);
        }

        /// <param name="newId">Asked for a fresh identity, up to 64 times.</param>
        public static string IdToRemember(
            string storedId,
            IEnumerable<string> otherItemIds,
            Func<string> newId)
        {
            // Keeps the stored identity when it is valid and no other item holds it; otherwise it
            // draws fresh ones. Invalid entries in otherItemIds are ignored, and a null list
            // counts as empty.
            if (newId == null) throw new ArgumentNullException(nameof(newId));
            HashSet<string> used = new HashSet<string>(
                (otherItemIds ?? Enumerable.Empty<string>())
                    .Select(o => TryNormalizeId(o, out string n) ? n : null)
                    .Where(n => n != null),
                StringComparer.Ordinal);
            if (TryNormalizeId(storedId, out string stored) && !used.Contains(stored)) return stored;
            // A draw that is not in N form, or is already used, counts as one of the 64 tries;
            // after 64 such draws it throws.
            for (int i = 0; i < 64; i++)
                if (TryNormalizeId(newId(), out string fresh) && !used.Contains(fresh)) return fresh;
            throw new InvalidOperationException("Could not create a unique shield identity.");
        }

        public static ShieldMatch Find(string selectedId, IReadOnlyList<ShieldCandidate> candidates)
        {
            if (candidates == null) throw new ArgumentNullException(nameof(candidates));
            // An invalid selected id means no match, and it is not reported as a duplicate.
            if (!TryNormalizeId(selectedId, out string wanted)) return new ShieldMatch(-1, false);
            int found = -1;
            for (int i = 0; i < candidates.Count; i++)
            {
                ShieldCandidate c = candidates[i];
                if (!c.IsShield || c.IsOffhandCrossbow || !TryNormalizeId(c.Id, out string id)
                    || !string.Equals(id, wanted, StringComparison.Ordinal))
                    continue;
                // A second match returns at once with Index -1 and Duplicate true, so an ambiguous
                // identity equips nothing.
                if (found >= 0) return new ShieldMatch(-1, true);
                found = i;
            }
            return new ShieldMatch(found, false);
        }

        public static bool ShouldRemember(EquippedKind kind, bool offhandCrossbow)
            => kind == EquippedKind.OneHandedWeapon && !offhandCrossbow;

        /// <summary>
        /// Equips only after a one-handed weapon went to the right hand with the left hand empty,
        /// and never during a swim restore.
        /// </summary>
        public static bool ShouldEquip(EquippedKind kind, bool equippedIsRightItem,
                                       bool leftHandEmpty, bool restoringHiddenItems)
            => kind == EquippedKind.OneHandedWeapon && equippedIsRightItem
               && leftHandEmpty && !restoringHiddenItems;
    }

    public enum SwimAction { None, Restore }

    public sealed class SwimReequip
    {
        /// <summary>
        /// Goes through Configure so the mode and delay are normalized by the settings from the
        /// start.
        /// </summary>
        public SwimReequip(SwimMode mode, float delay) => Configure(mode, delay);

        public SwimMode Mode { get; private set; }
        /// <summary>Seconds on dry land before the hidden items come back; 0 means immediately.</summary>
        public float Delay { get; private set; }
        public bool HiddenBySwim { get; private set; }
        public bool Restoring { get; set; }

        public void Configure(SwimMode mode, float delay)
        {
            // Both values pass through their settings' Normalize, so out-of-range input is
            // replaced before use.
            Mode = EdgeSettings.Equipment.SwimMode.Normalize(mode);
            Delay = EdgeSettings.Equipment.RestoreDelay.Normalize(delay);
            // Leaving AutoRestore drops any pending restore, since only AutoRestore mode restores.
            if (Mode != SwimMode.AutoRestore) Forget();
        }

        /// <summary>
        /// Returns whether a hide may go ahead. KeepInHand refuses it while swimming, and other
        /// modes never refuse.
        /// </summary>
        public bool AllowHide(bool swimming, bool handsHaveItems)
        {
            switch (Mode)
            {
                case SwimMode.AutoRestore:
                    // In AutoRestore mode, hiding is always allowed; a hide while swimming with items
                    // in hand is remembered for later restore, and reaching land resets the dry
                    // timer.
                    if (!swimming) Forget();
                    else if (handsHaveItems)
                    {
                        HiddenBySwim = true;
                        dryAt = null;
                    }
                    return true;
                case SwimMode.KeepInHand:
                    return !swimming;
                default:
                    return true;
            }
        }

        /// <summary>The player took the hands back: their items are not ours to reveal.</summary>
        public void PlayerShowed() => Forget();

        public void Reset()
        {
            Forget();
            Restoring = false;
        }

        /// <summary>
        /// Returns Restore once, only in AutoRestore, when the swim hid the items, they are still
        /// hidden, and Delay seconds have passed since the first dry call. For example, with Delay
        /// 2, a first dry call at 10 sets dryAt; 11.5 gives None, 12 gives Restore and forgets, and
        /// a swim in between restarts the wait.
        /// </summary>
        public SwimAction Update(double now, bool swimming, bool handsHidden)
        {
            if (!HiddenBySwim || Mode != SwimMode.AutoRestore) return SwimAction.None;
            // Shown again by something else: forget, and never reveal.
            if (!handsHidden) { Forget(); return SwimAction.None; }
            if (swimming) { dryAt = null; return SwimAction.None; }
            if (dryAt == null) dryAt = now;
            // A little slack for rounding.
            if (now - dryAt.Value + 1e-9 < Delay) return SwimAction.None;
            Forget();
            return SwimAction.Restore;
        }

        private void Forget()
        {
            HiddenBySwim = false;
            dryAt = null;
        }

        /// <summary>
        /// Time of the first dry Update since the hide; it is null while swimming or when nothing
        /// is pending.
        /// </summary>
        private double? dryAt;
    }
}
