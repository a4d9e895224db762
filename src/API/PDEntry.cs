/*
 * Holds one entry's metadata, filled either with fixed defaults or from a dynamic JSON object, and
 * sorts it into file or directory by its kind code.
 */
using System;

namespace AD_Tool.API
{
    public class PDEntry
    {
        public String name;
        public Int32  kind;
        public Int64  size;
        public Int64  mtime;
        public Boolean locked, shared, stared;
        public Boolean versioned, filetimeLimited, capacityLimited;
        public String memo;

        public PDEntry()
        {
            this.name = null;
            // With kind 0, both IsFile and IsDirectory return false.
            this.kind = 0;
            this.size = -1;
            this.mtime = -1;
            this.locked = this.shared = this.stared = false;
            this.versioned = this.filetimeLimited = this.capacityLimited = false;
            this.memo = "";
        }

        public PDEntry(dynamic json)
        {
            // A field is copied only when calling its name as a method on the JSON object returns
            // true; otherwise it keeps its type default, so size and mtime stay 0 and memo stays
            // null, unlike after the parameterless constructor.
            if (json.name())
                this.name = json.name;
            if (json.kind())
                this.kind = (Int32)json.kind;
            if (json.size())
                this.size = (Int64)json.size;
            if (json.mtime())
                this.mtime = (Int64)json.mtime;
            if (json.locked())
                this.locked = (Boolean)json.locked;
            if (json.shared())
                this.shared = (Boolean)json.shared;
            if (json.stared())
                this.stared = (Boolean)json.stared;
            if (json.versioned())
                this.versioned = (Boolean)json.versioned;
            if (json.filetimeLimited())
                this.filetimeLimited = (Boolean)json.filetimeLimited;
            if (json.capacityLimited())
                this.capacityLimited = (Boolean)json.capacityLimited;
            if (json.memo())
                this.memo = json.memo;
        }

        public Boolean IsFile()
        {
            // IsFile and IsDirectory test different kind codes, so at most one of them is true.
            return this.kind == 2;
        }

        public Boolean IsDirectory()
        {
            return this.kind == 3;
        }
    }
}
