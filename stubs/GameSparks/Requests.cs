// GameSparks client SDK (working replacement): the SDK's own requests that the game and its account code send.
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        public LogEventRequest() : base("LogEventRequest") { }

        public LogEventRequest SetEventKey(string eventKey)
        {
            request.AddString("eventKey", eventKey);
            return this;
        }

        public LogEventRequest SetEventAttribute(string key, string value)
        {
            request.AddString(key, value);
            return this;
        }

        public LogEventRequest SetEventAttribute(string key, long value)
        {
            request.AddNumber(key, value);
            return this;
        }

        public LogEventRequest SetEventAttribute(string key, List<GSData> value)
        {
            request.BaseData[key] = value;
            return this;
        }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new LogEventResponse(response); }
    }

    public class LogChallengeEventRequest : GSTypedRequest<LogChallengeEventRequest, LogChallengeEventResponse>
    {
        public LogChallengeEventRequest() : base("LogChallengeEventRequest") { }

        public LogChallengeEventRequest SetEventKey(string eventKey)
        {
            request.AddString("eventKey", eventKey);
            return this;
        }

        public LogChallengeEventRequest SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

        public LogChallengeEventRequest SetEventAttribute(string key, string value)
        {
            request.AddString(key, value);
            return this;
        }

        public LogChallengeEventRequest SetEventAttribute(string key, long value)
        {
            request.AddNumber(key, value);
            return this;
        }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new LogChallengeEventResponse(response); }
    }

    public class AnalyticsRequest : GSTypedRequest<AnalyticsRequest, AnalyticsResponse>
    {
        public AnalyticsRequest() : base("AnalyticsRequest") { }

        public AnalyticsRequest SetKey(string key)
        {
            request.AddString("key", key);
            return this;
        }

        public AnalyticsRequest SetData(GSRequestData data)
        {
            request.AddObject("data", data);
            return this;
        }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new AnalyticsResponse(response); }
    }

    public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataRequest, LeaderboardDataResponse>
    {
        public LeaderboardDataRequest() : base("LeaderboardDataRequest") { }

        public LeaderboardDataRequest SetChallengeInstanceId(string challengeInstanceId)
        {
            request.AddString("challengeInstanceId", challengeInstanceId);
            return this;
        }

        public LeaderboardDataRequest SetEntryCount(long entryCount)
        {
            request.AddNumber("entryCount", entryCount);
            return this;
        }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new LeaderboardDataResponse(response); }
    }

    public class GooglePlayBuyGoodsRequest : GSTypedRequest<GooglePlayBuyGoodsRequest, BuyVirtualGoodResponse>
    {
        public GooglePlayBuyGoodsRequest() : base("GooglePlayBuyGoodsRequest") { }

        public GooglePlayBuyGoodsRequest SetSignedData(string signedData)
        {
            request.AddString("signedData", signedData);
            return this;
        }

        public GooglePlayBuyGoodsRequest SetSignature(string signature)
        {
            request.AddString("signature", signature);
            return this;
        }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new BuyVirtualGoodResponse(response); }
    }

    public class IOSBuyGoodsRequest : GSTypedRequest<IOSBuyGoodsRequest, BuyVirtualGoodResponse>
    {
        public IOSBuyGoodsRequest() : base("IOSBuyGoodsRequest") { }

        public IOSBuyGoodsRequest SetReceipt(string receipt)
        {
            request.AddString("receipt", receipt);
            return this;
        }

        public IOSBuyGoodsRequest SetSandbox(bool sandbox)
        {
            request.AddBoolean("sandbox", sandbox);
            return this;
        }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new BuyVirtualGoodResponse(response); }
    }

    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        public DeviceAuthenticationRequest() : base("DeviceAuthenticationRequest") { }

        DeviceAuthenticationRequest Set(string key, string value)
        {
            request.AddString(key, value);
            return this;
        }

        public DeviceAuthenticationRequest SetDeviceId(string deviceId) { return Set("deviceId", deviceId); }
        public DeviceAuthenticationRequest SetDisplayName(string displayName) { return Set("displayName", displayName); }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new AuthenticationResponse(response); }
    }

    public class AuthenticationRequest : GSTypedRequest<AuthenticationRequest, AuthenticationResponse>
    {
        public AuthenticationRequest() : base("AuthenticationRequest") { }

        public AuthenticationRequest SetUserName(string userName)
        {
            request.AddString("userName", userName);
            return this;
        }

        public AuthenticationRequest SetPassword(string password)
        {
            request.AddString("password", password);
            return this;
        }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new AuthenticationResponse(response); }
    }

    public class RegistrationRequest : GSTypedRequest<RegistrationRequest, RegistrationResponse>
    {
        public RegistrationRequest() : base("RegistrationRequest") { }

        public RegistrationRequest SetUserName(string userName)
        {
            request.AddString("userName", userName);
            return this;
        }

        public RegistrationRequest SetPassword(string password)
        {
            request.AddString("password", password);
            return this;
        }

        public RegistrationRequest SetDisplayName(string displayName)
        {
            request.AddString("displayName", displayName);
            return this;
        }

        protected override GSTypedResponse BuildResponse(GSObject response) { return new RegistrationResponse(response); }
    }
}
