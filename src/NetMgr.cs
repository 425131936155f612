/*
 * Sends blocking JSON POST requests with HttpWebRequest and hands the response text to a callback.
 * post appends a code to a base URL taken from GAME_SERVER_URL or a default, and gamePush posts
 * gameId and screct to a separate URL. Both methods share the static request and stream fields,
 * which keep the last call's objects. GetMD5 turns a string into a lowercase hex MD5 digest.
 */
using System;
using UnityEngine;
using System.Net;
using System.IO;
using System.Security;

using System.Threading;
using System.Text;

using UnityEngine.Networking;
using SimpleJson;
using System.Security.Cryptography;

/// <summary>
/// Parameterless delegate, used by AsMgr for the video success and failure actions.
/// </summary>
public delegate void CallBack();
public delegate void CallBack<T>(T t);

public class NetMgr : MonoBehaviour
{
    public static NetMgr ins;
    /// <summary>
    /// The environment variable is read once, when the class is initialised.
    /// </summary>
    private static string NET_URL = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://game-proxy.example:81/api/game/";

    private static HttpWebRequest request;
    private static Stream reqstream;
    private static HttpWebResponse response;
    private static Stream streamReceive;
    
    //同步请求
    public static void post(string code, string args, CallBack<string> cb, CallBack cbFail = null)
    {
        // code is appended to NET_URL with no separator, so NET_URL must end with "/".
        string url = NET_URL + code;
        
        // Blocks the calling thread until a response arrives or the 90-second timeout set below
        // expires.
        try
        {
            
            byte[] data = Encoding.UTF8.GetBytes(args);

            request =(HttpWebRequest)WebRequest.Create(url);
    
           
            request.Method = "post";
            request.ContentType = "application/json";
            request.KeepAlive = true;
            request.ContentLength = data.Length;

            reqstream = request.GetRequestStream();
            reqstream.Write(data, 0, data.Length);
            reqstream.Close();

            //读取数据
            request.Timeout = 1000 * 90;
            request.Headers.Set("paramaters", "no-cache");


            // A non-success HTTP status makes GetResponse throw a WebException, which ends in
            // cbFail.
            response = (HttpWebResponse)request.GetResponse();

            //获得响应流
            streamReceive = response.GetResponseStream();
            StreamReader streamReader = new StreamReader(streamReceive, Encoding.UTF8);

            //获得返回的字符串
            string retString = streamReader.ReadToEnd();

            //关闭请求流,返回流
            streamReceive.Close();
            streamReader.Dispose();

            // cb is called inside the try, so the finally cleanup still runs if it throws.
            cb(retString);
        }
        catch (WebException)
        {
            if (cbFail != null)
            {
                cbFail();
            }
            return;
        }
        finally
        {
            if (reqstream != null)
                reqstream.Close();
                
            if (streamReceive != null)
                streamReceive.Close();
                    
            if (response != null)
                response.Close();
            
            if (request != null)
                request.Abort();
        }
        
    }
    
    
    //上传访问信息
    public static void gamePush(CallBack<string> cb)
    {
        // GAME_PUSH_URL overrides the default push endpoint, and the body holds gameId and screct.
        string url = Environment.GetEnvironmentVariable("GAME_PUSH_URL") ?? "https://push-service.example/server/public/push/data";
        JsonObject jo = new JsonObject()
        {
            {"game", braleTecCommonData.gameId},
            {"screct", braleTecCommonData.screct},
        };
        
        string args = jo.ToString();
        
        
        try
        {
            
            byte[] data = Encoding.UTF8.GetBytes(args);

            request =(HttpWebRequest)WebRequest.Create(url);
    
           
            request.Method = "post";
            request.ContentType = "application/json";
            request.KeepAlive = true;
            request.ContentLength = data.Length;

            reqstream = request.GetRequestStream();
            reqstream.Write(data, 0, data.Length);
            reqstream.Close();

            //读取数据
            request.Timeout = 1000 * 90;
            request.Headers.Set("paramaters", "no-cache");


            response = (HttpWebResponse)request.GetResponse();

            //获得响应流
            streamReceive = response.GetResponseStream();
            StreamReader streamReader = new StreamReader(streamReceive, Encoding.UTF8);

            //获得返回的字符串
            string retString = streamReader.ReadToEnd();

            //关闭请求流,返回流
            streamReceive.Close();
            streamReader.Dispose();

            cb(retString);

        }
        catch (WebException ex)
        {
            if (ex.Response != null)
            {
                using (StreamReader sr = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8)) {
                    sr.ReadToEnd();
                }
            }
            return;
        }
        finally
        {
            if (reqstream != null)
                reqstream.Close();
                
            if (streamReceive != null)
                streamReceive.Close();
                    
            if (response != null)
                response.Close();
            
            if (request != null)
                request.Abort();
        }
        
    }

    public static string GetMD5(string msg)
    {
        MD5 md5Hash = new MD5CryptoServiceProvider();

        // 转换为字节数组
        byte[] bytes = Encoding.UTF8.GetBytes(msg);
 
        // 生成MD5值的字节数组
        byte[] hashBytes = md5Hash.ComputeHash(bytes, 0, bytes.Length);
 
        // Dispose
        md5Hash.Clear();
 
        // 生产16进制字符串
        string hexString = "";
        for (int i = 0; i < hashBytes.Length; i++)
        {
            // PadLeft(2) keeps each byte's leading zero, e.g. 0x0a becomes "0a"; 16 bytes give 32
            // characters, e.g. "abc" → 900150983cd24fb0d6963f7d28e17f72.
            hexString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        hexString = hexString.PadLeft(32, '0');
        return hexString;
    }
}
