using MiveNex.Helper; using MiveNex.APIObjects; using MiveNex.SignalR;
namespace MiveNex { public enum Platform { Windows, iOS, Android, Blazor } }
namespace MiveNex.SignalR { public enum HubConnectionState { NotStarted, Connecting, Connected, Closed, Unknown, Disconnected } }
