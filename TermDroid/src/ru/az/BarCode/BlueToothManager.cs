/*
 * Keeps a link to a bonded Bluetooth scanner from one background thread. Start creates that thread
 * and a cancellation source under the lock. run then loops through connect, read, report and wait
 * until the token is cancelled. The open socket is shared through a field so that Cancel, on
 * another thread, can close it and unblock a Connect or Read. Every report leaves as a Handler
 * message.
 */
using Android.Bluetooth;
using Android.OS;
using Java.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace ru.az.BarCode
{
    /// <summary>
    /// Reads a bonded Bluetooth scanner over RFCOMM (SPP) on a background thread: each CR/LF-ended
    /// line goes to the handler as MESSAGE_READ. A failed or lost link is reported as MESSAGE_TOAST
    /// and tried again after a delay until Cancel.
    /// </summary>
    public class BlueToothManager
    {
        private readonly Handler handler;
        private readonly object sync = new object();
        private Thread thread;
        private CancellationTokenSource cancel;
        /// <summary>
        /// The socket being connected or read; it is set and cleared under sync so that Cancel can
        /// close it from another thread.
        /// </summary>
        private BluetoothSocket socket;

        public BlueToothManager(Handler handler)
        {
            this.handler = handler;
        }

        public void Start(string address, int delayMs, bool secure)
        {
            lock (sync)
            {
                // A second Start while a reader runs is ignored, even with a different address.
                if (thread != null) return;
                cancel = new CancellationTokenSource();
                CancellationToken token = cancel.Token;
                thread = new Thread(() => run(address, delayMs, secure, token)) { IsBackground = true, Name = "BlueTooth" };
                thread.Start();
            }
        }

        public void Cancel()
        {
            Thread reader;
            lock (sync)
            {
                if (thread == null) return;
                cancel.Cancel();
                // Closing the socket makes a blocked Connect or Read throw, which is how the
                // reader leaves early; the token alone cannot interrupt those calls.
                if (socket != null) socket.Close();
                reader = thread;
                thread = null;
            }
            // The join happens outside the lock because the reader's finally block takes sync. It
            // waits at most one second, then returns even if the thread still runs.
            reader.Join(1000);
        }

        private void run(string address, int delayMs, bool secure, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                string error = connectAndRead(address, secure, token);
                // After Cancel the ended link is not reported, and the loop stops without a toast.
                if (token.IsCancellationRequested) break;
                handler.ObtainMessage(Constants.MESSAGE_TOAST, new Java.Lang.String(error)).SendToTarget();
                // Waits delayMs between attempts, but wakes at once when the token is cancelled.
                token.WaitHandle.WaitOne(delayMs);
            }
        }

        // Returns why the link ended.
        private string connectAndRead(string address, bool secure, CancellationToken token)
        {
            BluetoothAdapter adapter = BluetoothAdapter.DefaultAdapter;
            // An empty address takes the first bonded device; otherwise the address is matched
            // ignoring case.
            BluetoothDevice device = adapter == null ? null : adapter.BondedDevices
                .FirstOrDefault(d => String.IsNullOrEmpty(address) || String.Equals(d.Address, address, StringComparison.OrdinalIgnoreCase));
            if (device == null) return "Bluetooth scanner not found.";
            BluetoothSocket s = null;
            try
            {
                UUID uuid = UUID.FromString(Constants.UUID_SPP_TEXT);
                s = secure ? device.CreateRfcommSocketToServiceRecord(uuid) : device.CreateInsecureRfcommSocketToServiceRecord(uuid);
                lock (sync)
                {
                    // If Cancel came after the socket was made but before it was published, the
                    // socket never connects; finally closes it and run sees the token.
                    if (token.IsCancellationRequested) return null;
                    socket = s;
                }
                s.Connect();
                Message msg = handler.ObtainMessage(Constants.MESSAGE_DEVICE_NAME);
                msg.Data.PutString(Constants.DEVICE_NAME, device.Name);
                handler.SendMessage(msg);
                readLines(s.InputStream, token);
                // Read returning 0 ends the loop and counts as a lost link; an exception from Read
                // gives the "Unable to connect" text instead.
                return "Connection to " + device.Name + " lost.";
            }
            catch (Exception e)
            {
                return "Unable to connect to " + device.Name + ": " + e.Message;
            }
            finally
            {
                lock (sync)
                {
                    if (socket == s) socket = null;
                }
                if (s != null) s.Close();
            }
        }

        private void readLines(Stream input, CancellationToken token)
        {
            byte[] buffer = new byte[256];
            // Bytes are collected across reads and decoded only at a line end, so a UTF-8
            // character split between two reads still decodes. A tail with no CR or LF when the
            // stream ends is dropped.
            List<byte> line = new List<byte>();
            int count;
            while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    // CR and LF both end a line, and empty lines are skipped. For example, the
                    // bytes A, B, CR, LF send "AB" once.
                    if (buffer[i] != '\r' && buffer[i] != '\n')
                    {
                        line.Add(buffer[i]);
                        continue;
                    }
                    if (line.Count > 0 && !token.IsCancellationRequested)
                        handler.ObtainMessage(Constants.MESSAGE_READ, new Java.Lang.String(Encoding.UTF8.GetString(line.ToArray()))).SendToTarget();
                    line.Clear();
                }
            }
        }
    }
}
