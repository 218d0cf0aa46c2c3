 /*
  * Talks to a remote profile service over HTTP with Unity's WWW class: each public method builds a
  * form from DBColumn-keyed fields through WWWUtility.GenerateWebForm, sends it, and blocks the
  * calling thread in a spin loop until the request finishes or reports an error. Yes/no endpoints
  * go through GetBooleanResult, while data endpoints parse the body as a JSON string-to-string
  * dictionary. ProfileLogin fills the shared static playerProfile.accountInfo, which
  * UpdatePassword, UpdateIcon and GetPassword then read for the current username, so a login has
  * to come first for those to act on the right account.
  */
 using UnityEngine;
 using System.Collections.Generic;
 using System;

 public class ProfileQuery : MonoBehaviour
 {

     /// <summary>
     /// Reads Profile.profile once, when the type is initialized; every method here that reads or
     /// writes account data goes through this reference.
     /// </summary>
     public static Profile playerProfile = Profile.profile;

     /// <summary>
     /// Returns true only when the request had no error and the body parses as a boolean through
     /// bool.TryParse; otherwise it logs and returns false, so callers can't tell a server "false"
     /// from a network or parse failure. On the error branch result keeps its initial false, and a
     /// failed TryParse also leaves it false.
     /// </summary>
     private static bool GetBooleanResult(WWW www)
     {
         bool result = false;

         if (!string.IsNullOrEmpty(www.error))
         {
             // error occurred
             Debug.LogError("The web server returned an error: " + www.error);
         }
         else if (!bool.TryParse(www.text, out result))
         {
             // weird value returned
             Debug.LogError("Failed to parse result from web server.");
         }

         return result;
     }

     /// <summary>
     /// The 64x64 size is only a starting size: LoadImage resizes the texture to the decoded image,
     /// and the sprite then spans the whole resulting texture with its pivot at the center.
     /// </summary>
     public static Sprite SpriteFromBinary(byte[] icon)
     {
         Texture2D icontexture = new Texture2D(64, 64);
         icontexture.LoadImage(icon);
         return Sprite.Create(icontexture, new Rect(0.0f, 0.0f, icontexture.width, icontexture.height), new Vector2(0.5f, 0.5f));
     }

     /// <summary>
     /// Sends a GET with no form to the test endpoint and reports whether it answered with a
     /// parsable true.
     /// </summary>
     public static bool AbleToConnect()
     {
         string connectionUrl = "https://profiles.example/queries/common/testConnection.php";
         using (WWW www = new WWW(connectionUrl))
         {
             while (!www.isDone && string.IsNullOrEmpty(www.error)) ;

             bool result = GetBooleanResult(www);

             return result;
         }
     }

     /// <summary>
     /// Posts only the username; the boolean answer is returned as is, so false also stands for a
     /// network or parse failure.
     /// </summary>
     public static bool ProfileExist(string username)
     {
         string existsProfileURL = "https://profiles.example/queries/common/existsUsername.php";

         Dictionary<DBColumn, string> fields = new Dictionary<DBColumn, string>()
         {
             {DBColumn.username, username },
         };

         var form = WWWUtility.GenerateWebForm(fields);


         using (WWW www = new WWW(existsProfileURL, form))
         {
             while (!www.isDone && string.IsNullOrEmpty(www.error)) ;

             bool result = GetBooleanResult(www);

             return result;
         }
     }

     /// <summary>
     /// Never returns null: any failure yields an AccountInfo with an empty Username, so callers
     /// test Username to detect it. On success the server's fields plus the supplied password are
     /// copied into the shared playerProfile.accountInfo, and that same shared object is returned.
     /// </summary>
     public static AccountInfo ProfileLogin(string userName, string password)
     {
         string loginProfileUrl = "https://profiles.example/queries/common/getDatabaseProfile.php";

         Dictionary<DBColumn, string> fields = new Dictionary<DBColumn, string>()
         {
             {DBColumn.username, userName},
             {DBColumn.password, password}
         };

         var form = WWWUtility.GenerateWebForm(fields);


         using (WWW www = new WWW(loginProfileUrl, form))
         {
             while (!www.isDone && string.IsNullOrEmpty(www.error)) ;

             if (!string.IsNullOrEmpty(www.error))
             {
                 // error occurred
                 Debug.LogError("The web server returned an error: " + www.error);
                 return new AccountInfo { Username = string.Empty };
             }
             else if (www.text.Equals("[]"))
             {
                 // no account for the specified login
                 Debug.Log("Account does not exist -- was the account information transmitted/parsed correctly?");
                 // A body of exactly "[]" is treated as no matching account and is checked before
                 // any JSON parsing.
                 return new AccountInfo { Username = string.Empty };
             }
             else
             {
                 // try to parse response from server
                 Dictionary<string, string> parsedResult = JSON.Deserialize(typeof(Dictionary<string, string>), www.text) as Dictionary<string, string>;
                 if (parsedResult == null)
                 {
                     // weird value returned
                     Debug.LogError("Failed to parse result from web server.");
                     return new AccountInfo { Username = string.Empty };
                 }

                 // Response keys come from the same column-name map used for form fields, e.g.
                 // bytes_current is read under "bytes_current" and icon_name under "icon".
                 string nameIDStr = WWWUtility.GetColumnString(DBColumn.username);
                 string byteCurrentStr = WWWUtility.GetColumnString(DBColumn.bytes_current);
                 string iconname = WWWUtility.GetColumnString(DBColumn.icon_name);
                 string iconimageStr = WWWUtility.GetColumnString(DBColumn.icon_image);

                 try
                 {
                     string username = parsedResult[nameIDStr];
                     // A missing key, a null value or a non-numeric token count throws here, and
                     // invalid base64 throws in the decode below; these all reach the catch, which
                     // leaves playerProfile untouched because every parse happens before the first
                     // assignment to it.
                     int currency = int.Parse(parsedResult[byteCurrentStr]);
                     string icon = parsedResult[iconname];
                     byte[] image = Convert.FromBase64String(parsedResult[iconimageStr]);
                     Sprite im = SpriteFromBinary(image);



                     // These writes change the shared accountInfo in place, so the returned
                     // reference is the same object later read by UpdatePassword, UpdateIcon and
                     // GetPassword.
                     playerProfile.accountInfo.Username = username;
                     playerProfile.accountInfo.Password = password;
                     playerProfile.accountInfo.Tokens = currency;
                     playerProfile.accountInfo.Icon = icon;
                     playerProfile.accountInfo.IconImage = im;
                     return playerProfile.accountInfo;
                 }
                 catch (Exception e) when (e is KeyNotFoundException || e is ArgumentNullException || e is FormatException)
                 {
                     // a field is missing, null or not of its type
                     Debug.LogError("Failed to parse result from web server.");
                     return new AccountInfo { Username = string.Empty };
                 }

             }
         }
     }

     /// <summary>
     /// Sends username, password, token count and icon name. On a true response it logs in with the
     /// same credentials to return the stored account as the shared playerProfile.accountInfo. A
     /// failed creation returns null, while a failed follow-up login returns an AccountInfo with an
     /// empty Username.
     /// </summary>
     public static AccountInfo CreateProfile(AccountInfo info)
     {
         string createProfileUrl = "https://profiles.example/queries/common/createAccount.php";

         Dictionary<DBColumn, string> fields = new Dictionary<DBColumn, string>()
         {
             {DBColumn.username, info.Username},
             {DBColumn.password, info.Password},
             {DBColumn.bytes_current, info.Tokens.ToString()},
             {DBColumn.icon_name, info.Icon}
         };

         var form = WWWUtility.GenerateWebForm(fields);


         using (WWW www = new WWW(createProfileUrl, form))
         {
             while (!www.isDone && string.IsNullOrEmpty(www.error)) ;

             bool result = GetBooleanResult(www);

             if (!result)
             {
                 // account creation failed (null indicates failure)
                 Debug.LogError("Error creating account.");
                 return null;
             }
             else
             {
                 // account creation succeeded, perform login query to retrieve account information
                 return ProfileLogin(info.Username, info.Password);
             }
         }

     }


     /// <summary>
     /// The username parameter is only a fallback: when the shared profile already holds a
     /// non-empty Username, that name is sent instead, e.g. with "u1" logged in, UpdatePassword(pw,
     /// "u2") posts "u1".
     /// </summary>
     public static bool UpdatePassword(string pw, string username)
     {
         string updatePasswordUrl = "https://profiles.example/queries/common/updatePassword.php";

         string usernameStr = string.Empty;
         if (playerProfile.accountInfo.Username == string.Empty || playerProfile.accountInfo.Username == null)
         {
             usernameStr = username;
         }
         else
         {
             usernameStr = playerProfile.accountInfo.Username;
         }

         Dictionary<DBColumn, string> fields = new Dictionary<DBColumn, string>()
         {
             {DBColumn.username, usernameStr},
             {DBColumn.password, pw}
         };

         var form = WWWUtility.GenerateWebForm(fields);

         using (WWW www = new WWW(updatePasswordUrl, form))
         {
             while (!www.isDone && string.IsNullOrEmpty(www.error)) ;

             bool result = GetBooleanResult(www);
             if (!result)
             {
                 // failed to update
                 Debug.LogError("Error updating password.");
                 return false;
             }

             return result;
         }

     }

     /// <summary>
     /// Sends the given username, password and token count rather than reading the shared profile,
     /// and does not change playerProfile.accountInfo.Tokens locally.
     /// </summary>
     public static bool UpdateProfile(string userName, string password, int tokens)
     {
         string updateCurrencyUrl = "https://profiles.example/queries/common/updateCurrency.php";

         Dictionary<DBColumn, string> fields = new Dictionary<DBColumn, string>()
         {
             {DBColumn.username, userName},
             {DBColumn.password, password},
             {DBColumn.bytes_current, tokens.ToString()}
         };

         var form = WWWUtility.GenerateWebForm(fields);

         using (WWW www = new WWW(updateCurrencyUrl, form))
         {
             while (!www.isDone && string.IsNullOrEmpty(www.error)) ;

             bool result = GetBooleanResult(www);
             if (!result)
             {
                 // failed to update
                 Debug.LogError("Error updating profile currency.");
                 return false;
             }

             return result;
         }

     }

     /// <summary>
     /// Sends whatever Username the shared profile holds, so it depends on an earlier ProfileLogin
     /// having filled accountInfo.
     /// </summary>
     public static string GetPassword()
     {
         return RecoverPassword(playerProfile.accountInfo.Username);
     }

     /// <summary>
     /// Returns null on a network error or an unparsable body. Otherwise it returns the values of
     /// the JSON object, in the order the dictionary enumerates its keys, with the keys themselves
     /// dropped.
     /// </summary>
     public static List<string> ReturnSecurityQuestionsForRecovery(string username)
     {
         string url = "https://profiles.example/queries/common/getSecurityQuestionsForUser.php";

         //Build the argument
         Dictionary<DBColumn, string> fields = new Dictionary<DBColumn, string>()
         {
             {DBColumn.username, username}
         };

         var form = WWWUtility.GenerateWebForm(fields);

         using (WWW www = new WWW(url, form))
         {
             while (!www.isDone && string.IsNullOrEmpty(www.error)) ;

             if (!string.IsNullOrEmpty(www.error))
             {
                 // error occurred
                 Debug.LogError("The web server returned an error: " + www.error);
                 return null;
             }
             else
             {
                 // try to parse response from server
                 Dictionary<string, string> parsedResult = JSON.Deserialize(typeof(Dictionary<string, string>), www.text) as Dictionary<string, string>;

                 if (parsedResult == null)
                 {
                     // weird value returned
                     Debug.LogError("Failed to parse result from web server.");
                     return null;
                 }

                 List<string> securityquestionsList = new List<string>();
                 foreach (string question in parsedResult.Keys)
                 {
                     securityquestionsList.Add(parsedResult[question]);
                 }

                 return securityquestionsList;

             }
         }
     }


     /// <summary>
     /// Same flow as the question lookup, against the answers endpoint; only the object's values
     /// are kept, so the list carries no question IDs.
     /// </summary>
     public static List<string> ReturnSecurityAnswersForRecovery(string username)
     {
         string url = "https://profiles.example/queries/common/getSecurityAnswersForUser.php";

         //Build the argument
         Dictionary<DBColumn, string> fields = new Dictionary<DBColumn, string>()
         {
             {DBColumn.username, username}
         };

         var form = WWWUtility.GenerateWebForm(fields);

         using (WWW www = new WWW(url, form))
         {
             while (!www.isDone && string.IsNullOrEmpty(www.error)) ;

             if (!string.IsNullOrEmpty(www.error))
             {
                 // error occurred
                 Debug.LogError("The web server returned an error: " + www.error);
                 return null;
             }
             else
             {
                 // try to parse response from server
                 Dictionary<string, string> parsedResult = JSON.Deserialize(typeof(Dictionary<string, string>), www.text) as Dictionary<string, string>;

                 if (parsedResult == null)
                 {
                     // weird value returned
                     Debug.LogError("Failed to parse result from web server.");
                     return null;
                 }

                 List<string> securityquestionsList = new List<string>();
                 foreach (string question in parsedResult.Keys)
                 {
                     securityquestionsList.Add(parsedResult[question]);
                 }

                 return securityquestionsList;

             }
         }
     }



     /// <summary>
     /// Returns null on an error or an unparsable body. Otherwise it returns the value under the
     /// first key the dictionary enumerates, or an empty string when the object has no entries.
     /// </summary>
     public static string RecoverPassword(string username)
     {
         string url = "https://profiles.example/queries/common/getPassword.php";

         //Build the argument
         Dictionary<DBColumn, string> fields = new Dictionary<DBColumn, string>()
         {
             {DBColumn.username, username}
         };

         var form = WWWUtility.GenerateWebForm(fields);

         using (WWW www = new WWW(url, form))
         {
             while (!www.isDone && string.IsNullOrEmpty(www.error)) ;

             if (!string.IsNullOrEmpty(www.error))
             {
                 // error occurred
                 Debug.LogError("The web server returned an error: " + www.error);
                 return null;
             }
             else
             {
                 // try to parse response from server
                 Dictionary<string, string> parsedResult = JSON.Deserialize(typeof(Dictionary<string, string>), www.text) as Dictionary<string, string>;

                 if (parsedResult == null)
                 {
                     // weird value returned
                     Debug.LogError("Failed to parse result from web server.");
                     return null;
                 }

                 string password = string.Empty;
                 foreach (string question in parsedResult.Keys)
                 {
                     password = parsedResult[question];
                     break;
                 }

                 return password;

             }
         }
     }

     /// <summary>
     /// Takes the username from the shared profile, so accountInfo must have been filled by
     /// ProfileLogin first; the locally stored Icon is not changed.
     /// </summary>
     public static bool UpdateIcon(string icon)
     {
         string updateIconURL = "https://profiles.example/queries/common/updateIcon.php";

         Dictionary<DBColumn, string> fields = new Dictionary<DBColumn, string>()
         {
             {DBColumn.username, playerProfile.accountInfo.Username},
             {DBColumn.icon_name, icon }
         };

         var form = WWWUtility.GenerateWebForm(fields);

         using (WWW www = new WWW(updateIconURL, form))
         {
             while (!www.isDone && string.IsNullOrEmpty(www.error)) ;

             bool result = GetBooleanResult(www);
             if (!result)
             {
                 // failed to update
                 Debug.LogError("Error updating password.");
                 return false;
             }

             return result;
         }

     }

     /// <summary>
     /// Fetches all available questions with a GET and, like the per-user lookups, returns only the
     /// JSON values and drops the keys.
     /// </summary>
     public static List<string> GetsecurityQuestions()
     {
         string url = "https://profiles.example/queries/common/getSecurityQuestions.php";

         using (WWW www = new WWW(url))
         {
             while (!www.isDone && string.IsNullOrEmpty(www.error)) ;


             if (!string.IsNullOrEmpty(www.error))
             {
                 // error occurred
                 Debug.LogError("The web server returned an error: " + www.error);
                 return null;
             }
             else
             {
                 // try to parse response from server
                 Dictionary<string, string> parsedResult = JSON.Deserialize(typeof(Dictionary<string, string>), www.text) as Dictionary<string, string>;

                 if (parsedResult == null)
                 {
                     // weird value returned
                     Debug.LogError("Failed to parse result from web server.");
                     return null;
                 }

                 List<string> securityquestionsList = new List<string>();

                 foreach (string question in parsedResult.Keys)
                 {
                     securityquestionsList.Add(parsedResult[question]);
                 }

                 return securityquestionsList;

             }
         }

     }

     /// <summary>
     /// Posts the answer as given, with questionID sent as its decimal string; a false result
     /// covers a server refusal, a network error and an unparsable reply alike.
     /// </summary>
     public static bool InsertSecurityAnswer(string username, int questionID, string encryptedAnswer)
     {
         string url = "https://profiles.example/queries/common/updateSecurityAnswer.php";

         //Build the argument
         Dictionary<DBColumn, string> fields = new Dictionary<DBColumn, string>()
         {
             {DBColumn.username, username},
             {DBColumn.questionID, questionID.ToString()},
             {DBColumn.securityAnswer, encryptedAnswer}
         };

         var form = WWWUtility.GenerateWebForm(fields);

         using (WWW www = new WWW(url, form))
         {
             while (!www.isDone && string.IsNullOrEmpty(www.error)) ;

             bool result = GetBooleanResult(www);
             if (!result)
             {
                 // failed to update
                 Debug.LogError("Error creating/updating answer to security question.");
             }
             return result;
         }

     }
 }
