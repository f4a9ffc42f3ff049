/*
 * Base component with helpers for form-based HTTP calls: it turns a Hashtable of parameters into a
 * WWWForm, can add an escaped Authorization entry, and turns a Base64 XXTEA payload back into a
 * JSON string.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;

public class BaseDataController : MonoBehaviour
{
    private const string IDS_MSG_KEY = "YOUR_MSG_KEY";
    private const string SECRET = "YOUR_SECRET";

    private Encoding encoderUTF8;
    protected Hashtable m_paramHt;
    protected Boolean mNeedAuthor = false;

    private string GetRandomIdentifier()
    {
        // The device id, or a fixed value in the editor, with a random non-negative integer
        // appended to it.
        string di = Application.isEditor ? "0000000000000000000000000000000000000000" : SystemInfo.deviceUniqueIdentifier;
        di += UnityEngine.Random.Range(0, int.MaxValue).ToString();

        return di;
    }

    protected WWWForm getForm(Hashtable paramHt)
    {
        WWWForm wf = new WWWForm();

        if (paramHt == null) return wf;

        // Every value is sent through ToString, so a null value throws; field order follows the
        // Hashtable's internal order.
        foreach (string key in paramHt.Keys)
        {

            wf.AddField(key, paramHt[key].ToString());
             
        }

        return wf;
    }

    


    private void addAuthor(Hashtable param)
    {


        // Hashtable.Add throws if the key is already there; that error is caught and logged, and
        // the table is then left without a new entry.
        try
        {
            string AuthorizationString = WWW.EscapeURL(getAuthorString());

            param.Add("Authorization", AuthorizationString);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }



    }

    private string getAuthorString()
    {
        string sigStr = string.Empty;


        return sigStr;

    }

     /// <summary>
     /// Decodes Base64, decrypts with the UTF-8 bytes of IDS_MSG_KEY and reads the result as UTF-8.
     /// Any failure, such as bad Base64, is logged and an empty string is returned, so callers must
     /// treat empty as failure.
     /// </summary>
     protected string GetJsonFormXXTea(string  xxteaString)
    {
        if (encoderUTF8 == null)
            encoderUTF8 = System.Text.UTF8Encoding.UTF8;

        string  returnJsonStr = string.Empty;

        try
        {
            returnJsonStr = encoderUTF8.GetString( XXTEA.Decrypt(Convert.FromBase64String(xxteaString), encoderUTF8.GetBytes(IDS_MSG_KEY)));

        }
        catch (Exception e)
        {
            Debug.LogError("GetJsonFormXXTea :" + e.Message);
        }

        return returnJsonStr;



    }
}
