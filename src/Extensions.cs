using System.Collections.Generic;
using System.Data;

public static class Extensions
{
    public static bool IsUnique(this DataColumn dc)
    {
        List<string> list = new List<string>();
        foreach (DataRow dr in dc.Table.Rows)
        {
            // if list contains the value return false.
            if (list.Contains(dr[dc.ColumnName].ToString()))
            {
                return false;
            }
            list.Add(dr[dc.ColumnName].ToString());
        }
        // all values are unique thus return true.
        return true;
    }
}
