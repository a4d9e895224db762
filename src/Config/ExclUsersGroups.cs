/*
 * Keeps lists of excluded user IDs and group names plus one exclusion flag per role, and answers
 * whether a given user, group or role is excluded. An instance starts empty, is copied from
 * another instance, or is filled from a dynamic JSON object. Each JSON value is read only when the
 * same-named call on the object returns true. Lookups try an exact match first, then treat entries
 * holding * or ? as patterns.
 */
using AD_Tool.ExportDB;
using System;
using System.Collections.Generic;
using System.Linq;
using AD_Tool.Common;

namespace AD_Tool.Config
{
    public class ExclUsersGroups
    {
        public List<string> exclUsers { get; set; }
        public List<string> exclGroups { get; set; }
        public bool isExclSubAdmin { get; set; }
        public bool isExclGeneral { get; set; }
        public bool isExclContructor { get; set; }

        public ExclUsersGroups() 
        {
            this.exclUsers = new List<string>();
            this.exclGroups = new List<string>();
            this.isExclSubAdmin = false;
            this.isExclGeneral = false;
            this.isExclContructor = false;
        }

        /// <summary>
        /// The lists are copied item by item, so the new instance never shares list objects with
        /// excl. A null excl leaves the empty defaults set by this().
        /// </summary>
        public ExclUsersGroups(ExclUsersGroups excl)
            : this()
        {
            if (excl == null) return;

            foreach (var user in excl.exclUsers)
                this.exclUsers.Add(user);

            foreach (var group in excl.exclGroups)
                this.exclGroups.Add(group);

            this.isExclSubAdmin = excl.isExclSubAdmin;
            this.isExclGeneral = excl.isExclGeneral;
            this.isExclContructor = excl.isExclContructor;
        }

        public ExclUsersGroups(dynamic json) 
            : this()
        {
            // When a check returns false, the default from this() stays, so a partial JSON object
            // still gives a usable instance.
            if (json.exclUsers())
            {
                foreach (string user in json.exclUsers)
                    this.exclUsers.Add(user);
            }

            if (json.exclGroups())
            {
                foreach (string group in json.exclGroups)
                    this.exclGroups.Add(group);
            }

            if (json.isExclSubAdmin())
            {
                this.isExclSubAdmin = json.isExclSubAdmin;
            }

            if (json.isExclGeneral())
            {
                this.isExclGeneral = json.isExclGeneral;
            }

            if (json.isExclContructor())
            {
                this.isExclContructor = json.isExclContructor;
            }
        }

        public bool IsExclUser(string userId)
        {
            // The exact, case-sensitive match comes first. An entry without * or ? is matched only
            // here, because the loop below skips it; an entry like "svc_*" is tested only in the
            // loop.
            if (this.exclUsers.Contains(userId)) 
                return true;

            foreach (string userPattern in this.exclUsers)
            {
                if (userPattern.Contains("*") || userPattern.Contains("?"))
                {
                    if (userPattern.GetWildCardMatch().IsMatch(userId))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsExclGroup(string groupName)
        {
            // This runs the same two-step check as IsExclUser, applied to group names.
            if (this.exclGroups.Contains(groupName)) 
                return true;

            foreach (string groupPattern in this.exclGroups)
            {
                if (groupPattern.Contains("*") || groupPattern.Contains("?"))
                {
                    if (groupPattern.GetWildCardMatch().IsMatch(groupName)) 
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Admin is always excluded. SubAdmin, General and Contractor follow their flags, and any
        /// other role value counts as excluded.
        /// </summary>
        public bool isExclRole(string role)
        {
            if (role == PDUser.Role.Admin)
                return true;

            if (role == PDUser.Role.SubAdmin)
                return isExclSubAdmin;

            if (role == PDUser.Role.General)
                return isExclGeneral;

            return (role == PDUser.Role.Contractor) ? isExclContructor : true;  
        }
    }
}
