using System;

namespace PelbetecXR
{
    /// <summary>A listener of ServerTimeHandler, told the server time on each tick.</summary>
    public interface IServerTime
    {
        void OnTickTime(DateTime time);
    }
}
