// Stand-in for the app store's billing service (not rebuilt here): every purchase is answered unpaid.
// Only a test's own call to SetAnswerForTest makes it answer paid.
using System;

namespace Billing
{
    public static class AppStore
    {
        static bool s_answerPaid;

        public static void Purchase(string productId, Action<bool> onResult)
        {
            UnityEngine.Debug.Log("billing: " + productId + (s_answerPaid ? " paid" : " not paid"));
            if (onResult != null)
                onResult(s_answerPaid);
        }

        public static void SetAnswerForTest(bool paid)
        {
            s_answerPaid = paid;
        }
    }
}
