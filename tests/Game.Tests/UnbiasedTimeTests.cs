using System;
using UnityEngine;
using Xunit;

public class UnbiasedTimeTests : GameTest
{
    [Fact]
    public void TakesTheTimeServersClock()
    {
        TimeServer.Start();
        try
        {
            TimeServer.Skew = TimeSpan.FromHours(2);
            bool? answer = null;
            UnbiasedTime.Instance.StartCoroutine(UnbiasedTime.Instance.ConnectTimeServer(ok => answer = ok));
            Assert.True(RunUntil(() => answer != null));
            Assert.True(answer.Value);
            // Two hours of skew puts the clock about 120 minutes ahead; a minute either side
            // absorbs delays.
            Assert.InRange((UnbiasedTime.Instance.UtcNow() - DateTime.UtcNow).TotalMinutes, 119, 121);
        }
        finally
        {
            // Stopped even on failure, so NoServerAnswersFalse finds no server.
            TimeServer.Stop();
        }
    }

    [Fact]
    public void NoServerAnswersFalse()
    {
        bool? answer = null;
        UnbiasedTime.Instance.StartCoroutine(UnbiasedTime.Instance.ConnectTimeServer(ok => answer = ok));
        Assert.True(RunUntil(() => answer != null));
        Assert.False(answer.Value);
    }
}
