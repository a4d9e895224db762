/*
 * Holds one group member change (operation code, group name, member type and id) and formats it as
 * a CSV line.
 */
using AD_Tool.Common;

namespace AD_Tool.ExportDB
{
    public class PDMember
    {
        public string proc;
        public string  name;
        public string  type;
        public string  id;

        public PDMember(string proc
            , string name
            , string type
            , string id
        )
        {
            this.proc = proc;
            this.name = name;
            this.type = type;
            this.id = id;
        }

        public override string ToString()
        {
            // Two empty columns sit between name and type, giving six fields: proc, name, blank,
            // blank, type, id.
            string[] values =
            {
                proc ,
                name ,
                "" , "" ,
                type  ,
                id ,
            };
            return Util.ToCSVString(values);
        }
    }
}
