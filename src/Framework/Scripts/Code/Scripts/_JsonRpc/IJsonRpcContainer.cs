namespace Prirofen.JsonRpc
{
	public interface IJsonRpcContainer
	{
		void Invoke(string data);
	}
}
