 /*
  * Maps DBColumn values to the field names the web queries send and read back, and builds a
  * WWWForm from a column-to-value dictionary by looking up each column's name.
  */
 using UnityEngine;
 using System.Collections.Generic;


 public enum DBColumn { username, password, bytes_current, icon_name, icon_image, questionID, securityAnswer }

 public class WWWUtility
 {
     public static Dictionary<DBColumn, string> columnToNameMap = new Dictionary<DBColumn, string>() {
     {DBColumn.username, "username"}, {DBColumn.password, "password"}, {DBColumn.bytes_current, "bytes_current"}, {DBColumn.icon_name, "icon"}, {DBColumn.icon_image, "iconimage"}, {DBColumn.questionID, "questionID"}, {DBColumn.securityAnswer, "answer"}
 };

     /// <summary>
     /// Returns null for a column with no map entry, though every DBColumn value currently has one;
     /// some names differ from the enum, e.g. icon_name maps to "icon".
     /// </summary>
     public static string GetColumnString(DBColumn column)
     {
         if (!columnToNameMap.ContainsKey(column))
             return null;

         return columnToNameMap[column];
     }

     public static WWWForm GenerateWebForm(Dictionary<DBColumn, string> fields)
     {
         WWWForm form = new WWWForm();

         foreach (DBColumn key in fields.Keys)
         {
             string name = WWWUtility.GetColumnString(key);
             form.AddField(name, fields[key]);

         }

         return form;
     }



 }
