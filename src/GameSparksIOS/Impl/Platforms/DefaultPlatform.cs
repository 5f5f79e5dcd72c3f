using System;
using GameSparks.Core;
using GameSparks.Platforms;

#if ((UNITY_IOS && !GS_USE_NET) || GS_FORCE_IOS) && !UNITY_EDITOR

namespace GameSparks.Platforms
{
	public class DefaultPlatform : PlatformBase
	{
		public DefaultPlatform (){}
		
		public override IGameSparksTimer GetTimer(){
			return new GameSparksTimer();
		}
		
		public override string MakeHmac(string stringToHmac, string secret){
			return GameSparksUtil.MakeHmac(stringToHmac, secret);
		}

		public override  IGameSparksWebSocket GetSocket(string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error){
			GameSparksWebSocket socket = new GameSparksWebSocket();
			socket.Initialize(url, messageReceived, closed, opened, error);
			return socket;
		}
	}
}
#endif
