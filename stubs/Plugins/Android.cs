// Stand-in for UnityEngine's Android bridge (AndroidJavaClass/AndroidJavaObject) and the game's activity behind it.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // Status the billing service answers with ("0" unpaid); only tests change it.
        public static string billingAnswer = "0";

        public FieldType GetStatic<FieldType>(string fieldName) => new AndroidJavaObject() is FieldType f ? f : default;

        public void Call(string methodName, params object[] args)
        {
            string arg = string.Join(", ", args);
            Debug.Log("Android " + methodName + "(" + arg + ")");
            if (methodName != "buyGoods") return;
            GameObject go = GameObject.Find("OtherSDK");
            if (go == null) Debug.LogWarning("SendMessage: object OtherSDK not found!");
            else go.SendMessage("AndroidBuyCallBack", arg + "%" + billingAnswer);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
