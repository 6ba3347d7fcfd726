/*
 * Tests the OLED care command executor and the window message sender. Commands records each
 * OnSetOLEDCMD call under a lock and signals an AutoResetEvent, so a test can wait for the
 * executor's call with a timeout. Events are handed on only after Init and Start, and only while
 * the session is connected. MsgSender posts to a window found by name, and the test reads each
 * post back from the file named by STUB_MESSAGE_LOG.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using MonitorMicroKeyDetector;
using MonitorMicroKeyDetector.OLEDCare;
using OLEDCareLibrary;
using Xunit;

public class MonitorMicroKeyDetectorTests
{
    private class Commands
    {
        public readonly List<Tuple<int, OLEDEventMessage>> Received = new List<Tuple<int, OLEDEventMessage>>();
        public readonly AutoResetEvent Arrived = new AutoResetEvent(false);

        public Commands(OLEDCareCMDExecutor executor)
        {
            executor.OnSetOLEDCMD += (index, result) =>
            {
                // The test thread reads Received after waiting, so the list is locked while it is
                // filled.
                lock (Received)
                    Received.Add(Tuple.Create(index, result));
                Arrived.Set();
            };
        }
    }

    [Fact]
    public void OLEDCareCMDExecutor_HandsOnTheNewestCommandOnlyWhileStartedAndConnected()
    {
        var executor = new OLEDCareCMDExecutor();
        var commands = new Commands(executor);
        executor.Init();
        try
        {
            executor.EventChanged(1, OLEDEventMessage.ResultMsgFormPopup_Cancel);
            // A 300 ms wait that times out shows nothing was handed on; positive cases allow 2000
            // ms.
            Assert.False(commands.Arrived.WaitOne(300));     // idle

            executor.Start();
            executor.ChangeSessionState(false);
            executor.EventChanged(1, OLEDEventMessage.ResultMsgFormPopup_Later);
            Assert.False(commands.Arrived.WaitOne(300));     // disconnected

            executor.ChangeSessionState(true);
            executor.EventChanged(2, OLEDEventMessage.ResultMsgFormPopup_Execute);
            Assert.True(commands.Arrived.WaitOne(2000));
            // Only the event sent while started and connected arrives; the Later event sent while
            // disconnected is not delivered once the session reconnects.
            Assert.Equal(new[] { Tuple.Create(2, OLEDEventMessage.ResultMsgFormPopup_Execute) }, commands.Received);

            executor.Stop();
            executor.EventChanged(3, OLEDEventMessage.ResultMsgFormPopup_Cancel);
            Assert.False(commands.Arrived.WaitOne(300));
        }
        finally
        {
            executor.Dispose();
        }
    }

    [Fact]
    public void OLEDCareCMDExecutor_InitRestartsTheWorker()
    {
        var executor = new OLEDCareCMDExecutor();
        var commands = new Commands(executor);
        executor.Init();
        try
        {
            executor.Start();
            // A second Init while started still leaves a working executor, and it needs no new
            // Start call to deliver.
            executor.Init();
            executor.EventChanged(5, OLEDEventMessage.EventMsgLongTimeFromUI);
            Assert.True(commands.Arrived.WaitOne(2000));
            Assert.Equal(Tuple.Create(5, OLEDEventMessage.EventMsgLongTimeFromUI), commands.Received[0]);
        }
        finally
        {
            executor.Dispose();
        }
    }

    [Fact]
    public void MsgSender_PostsToThePopupHandlerWindowWhenItExists()
    {
        string log = Path.GetTempFileName();
        try
        {
            Environment.SetEnvironmentVariable("STUB_MESSAGE_LOG", log);
            Environment.SetEnvironmentVariable("STUB_WINDOWS", "Other;OSDPopupHandler");
            MsgSender.SendMsg(1, (int)OLEDCareEventType.ShortTime);
            MsgSender.SendMoveWindowMsg(1, 0);
            MsgSender.SendCloseWindowMsg(1);
            MsgSender.SendDeviceChangeMsg();

            Environment.SetEnvironmentVariable("STUB_WINDOWS", "Other");
            MsgSender.SendCloseWindowMsg(2);

            // Each line holds the window name, a message number and two parameters. The close sent
            // while only Other exists leaves no line.
            Assert.Equal(new[] { "OSDPopupHandler 5201 1 1", "OSDPopupHandler 5205 1 0", "OSDPopupHandler 5206 1 0", "OSDPopupHandler 5204 0 0" },
                File.ReadAllLines(log));
        }
        finally
        {
            Environment.SetEnvironmentVariable("STUB_MESSAGE_LOG", null);
            Environment.SetEnvironmentVariable("STUB_WINDOWS", null);
            File.Delete(log);
        }
    }
}
