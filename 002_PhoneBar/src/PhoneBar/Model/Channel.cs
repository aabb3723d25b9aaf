/*
 * Identifies a channel by its Name, both through IEquatable and as an IEqualityComparer usable by
 * collections and LINQ.
 */
using PhoneBar.GUI.GUIModels.MVVMHelpers;
using System;
using System.Collections.Generic;

namespace PhoneBar.Model
{
    public class Channel : BaseViewModel, IEquatable<Channel>,
        IEqualityComparer<Channel>
    {
        public string Name { get; set; }


        #region Equatable

        /// <summary>
        /// Null names count as empty here, so a channel whose name is null equals one whose name is
        /// "".
        /// </summary>
        public bool Equals(Channel other)
        {
            if (other == null)
            {
                return false;
            }

            return (Name ?? string.Empty).Equals(other.Name ?? string.Empty);
        }

        #endregion

        /// <summary>
        /// Two nulls are equal and one null is not; names then compare ordinally, with no
        /// null-to-empty mapping.
        /// </summary>
        public bool Equals(Channel x, Channel y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null && y != null)
            {
                return false;
            }

            if (y == null && x != null)
            {
                return false;
            }

            return string.Equals(x.Name, y.Name);
        }

        /// <summary>
        /// A null channel or a null name hashes to 0.
        /// </summary>
        public int GetHashCode(Channel obj)
        {
            return obj?.Name?.GetHashCode() ?? 0;
        }
    }
}
