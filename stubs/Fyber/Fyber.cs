// Stand-in for the Fyber Unity plugin (namespace FyberPlugin): no ad is ever available; requests are answered on the next frame through FyberCallback (AdNotAvailable once started, RequestFail before).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FyberPlugin
{
    public enum AdFormat
    {
        OFFER_WALL,
        REWARDED_VIDEO
    }

    public enum AdStatus
    {
    }

    public class Fyber
    {
        private readonly string appId;

        private Fyber(string appId)
        {
            this.appId = appId;
        }

        internal static bool started;

        public static Fyber With(string appId)
        {
            return new Fyber(appId);
        }

        /// <summary>
        /// The token is dropped in this stub, unlike the Fyber plugin, which passes it on when the
        /// SDK starts.
        /// </summary>
        public Fyber WithSecurityToken(string securityToken)
        {
            return this;
        }

        public void Start()
        {
            started = true;
            FyberCallback.Hook();
            Debug.Log("[Fyber stand-in] started for app " + appId);
        }
    }

    /// <summary>The SDK's events. Answers are queued and raised on the next EngineLoop.FrameUpdate.</summary>
    public static class FyberCallback
    {
        public static event Action<string> NativeError;
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<RequestError> RequestFail;
        public static event Action<Ad> AdStarted;
        public static event Action<AdResult> AdFinished;
        public static event Action<VirtualCurrencyResponse> VirtualCurrencySuccess;
        public static event Action<VirtualCurrencyErrorResponse> VirtualCurrencyError;

        private static readonly Queue<Action> answers = new Queue<Action>();
        private static bool hooked;

        internal static void Hook()
        {
            if (hooked)
            {
                return;
            }
            hooked = true;
            EngineLoop.FrameUpdate += DeliverAnswers;
            EngineLoop.ResetAll += Clear;
        }

        internal static void AnswerRewardedVideoRequest()
        {
            Hook();
            if (Fyber.started)
            {
                answers.Enqueue(() =>
                {
                    if (AdNotAvailable != null)
                    {
                        AdNotAvailable(AdFormat.REWARDED_VIDEO);
                    }
                });
            }
            else
            {
                answers.Enqueue(() =>
                {
                    if (RequestFail != null)
                    {
                        RequestFail(new RequestError("Fyber SDK was not started"));
                    }
                });
            }
        }

        private static void DeliverAnswers()
        {
            int count = answers.Count;
            for (int i = 0; i < count && answers.Count > 0; i++)
            {
                answers.Dequeue()();
            }
        }

        private static void Clear()
        {
            answers.Clear();
            Fyber.started = false;
            NativeError = null;
            AdAvailable = null;
            AdNotAvailable = null;
            RequestFail = null;
            AdStarted = null;
            AdFinished = null;
            VirtualCurrencySuccess = null;
            VirtualCurrencyError = null;
        }
    }

    public class VirtualCurrencyRequester
    {
        private VirtualCurrencyRequester()
        {
        }

        public static VirtualCurrencyRequester Create()
        {
            return new VirtualCurrencyRequester();
        }

        public VirtualCurrencyRequester ForCurrencyId(string currencyId)
        {
            return this;
        }

        public VirtualCurrencyRequester NotifyUserOnReward(bool notifyUserOnReward)
        {
            return this;
        }
    }

    public class RewardedVideoRequester
    {
        private RewardedVideoRequester()
        {
        }

        public static RewardedVideoRequester Create()
        {
            return new RewardedVideoRequester();
        }

        /// <summary>
        /// The flag is ignored here, unlike the plugin, where it controls the completion notice.
        /// </summary>
        public RewardedVideoRequester NotifyUserOnCompletion(bool notifyUserOnCompletion)
        {
            return this;
        }

        public RewardedVideoRequester WithVirtualCurrencyRequester(VirtualCurrencyRequester virtualCurrencyRequester)
        {
            // The currency requester is not kept in this stub.
            return this;
        }

        /// <summary>No video is ever in stock: the answer is AdNotAvailable(REWARDED_VIDEO) (RequestFail if Fyber was not started).</summary>
        public void Request()
        {
            FyberCallback.AnswerRewardedVideoRequest();
        }
    }

    /// <summary>An ad offered through AdAvailable; never made by this stand-in.</summary>
    public class Ad
    {
        public AdFormat AdFormat { get; private set; }

        /// <summary>
        /// Plays nothing and raises no AdStarted or AdFinished in this stub, unlike the plugin,
        /// which shows the ad.
        /// </summary>
        public void Start()
        {
        }
    }

    public class AdResult
    {
        public AdStatus Status { get; private set; }

        public string Message { get; private set; }

        public AdFormat AdFormat { get; private set; }
    }

    public class RequestError
    {
        internal RequestError(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }

    public class VirtualCurrencyResponse
    {
        public double DeltaOfCoins { get; private set; }

        public string LatestTransactionId { get; private set; }

        public string CurrencyId { get; private set; }

        public string CurrencyName { get; private set; }
    }

    public class VirtualCurrencyErrorResponse
    {
        public string Type { get; private set; }

        public string Code { get; private set; }

        public string Message { get; private set; }
    }

    /// <summary>Receives the native SDK's messages in the real plugin; here Init has nothing to set up.</summary>
    public class FyberGameObject : MonoBehaviour
    {
        public static void Init()
        {
        }
    }
}
