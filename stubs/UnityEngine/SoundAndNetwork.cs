// Part of the engine's stand-in (stubs/UnityEngine): the sound device prints what it would play; Unity's
// networking and master server are not rebuilt (this peer is always disconnected); WWW is a real HTTP GET.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;

		public void Play() { Engine.Write("audio: " + name + " plays " + (clip ? clip.name : "nothing") + " at " + Engine.Format(volume) + (loop ? " looped" : "")); }

		public void Stop() { }

		public void PlayOneShot(AudioClip clip, float volumeScale) { Engine.Write("audio: " + name + " plays " + (clip ? clip.name : "nothing") + " at " + Engine.Format(volume * volumeScale)); }
	}

	public enum NetworkPeerType { Disconnected }

	public enum RPCMode { AllBuffered, OthersBuffered }

	public enum NetworkConnectionError { }

	public enum ConnectionTesterStatus { Undetermined = -1 }

	public struct NetworkPlayer { }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPCAttribute : Attribute { }

	public static class Network
	{
		public static NetworkPeerType peerType { get { return NetworkPeerType.Disconnected; } }

		public static NetworkPlayer[] connections { get { return new NetworkPlayer[0]; } }

		public static void Disconnect() { }
	}

	public static class MasterServer
	{
		public static void UnregisterHost() { }
	}

	public class NetworkView : Component
	{
		// With no peers, a call for all runs here and a call for the others reaches no one. The game's
		// RPCs take no arguments.
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (mode != RPCMode.OthersBuffered)
				gameObject.SendMessage(name);
		}
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public bool isDone { get; private set; }

		public string error { get; private set; }

		public string text { get; private set; } = "";

		// The request is finished before the constructor returns.
		public WWW(string url)
		{
			try
			{
				using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
				{
					text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException)
			{
				error = e.Message;
			}
			isDone = true;
		}
	}
}
