using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace ConvenientClock
{
    /// <summary>
    /// Class for playing MP3 files with the help of the bass.dll library
    /// </summary>
    public class BassPlayer:IDisposable
    {
        #region attributes

        /// <summary>
        /// the desired version for the Bass-dll
        /// </summary>
        public static int DESIRED_VERSION = 2;

        /// <summary>
        /// indicates whether a BassPlayer-instance is running or not
        /// </summary>
        private static bool isInitialized = false;

        /// <summary>
        /// indicates whether the calling thread is running or not
        /// </summary>
        private static bool isRunning = false;

        /// <summary>
        /// indicates whether this object is disposed or not
        /// </summary>
        private bool isDisposed = false;

        /// <summary>
        /// thread class
        /// </summary>
        private Thread t = null;

        /// <summary>
        /// the handle for bass.dlls unmanaged audio-stream-object
        /// </summary>
        private int hstream = 0;

        #endregion

        #region public methods

        /// <summary>
        /// Creates and initializes a new Bass-object
        /// </summary>
        /// <param name="freq">the frequency to play the file back</param>
        public BassPlayer(int freq)
        {
            // The flag is static because the Bass library is initialised once per process. A
            // second instance throws until Dispose on the first one resets the flag.
            if (isInitialized)
            {
                throw new Exception("Only one instance of BassPlayer can be running at a time");
            }
            isInitialized = true;

            // On failure the exception carries Bass's error code so the cause can be looked up. The
            // flag is reset first, so a later instance can try again.
            if (!BASS_Init(1, freq, 0, 0, 0))
            {
                isInitialized = false;
                throw new Exception("Could not initialize Bass.dll. Error code: " + BASS_ErrorGetCode());
            }

            BASS_SetConfig(1, 0);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~BassPlayer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes this objects unmanaged objects
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        #endregion

        #region private/internal methods

        [DllImport("bass.dll")]
        private static extern int BASS_GetVersion();

        [DllImport("bass.dll")]
        private static extern bool BASS_Init(int device, int freq, int flags, uint win, uint clsid);

        [DllImport("bass.dll")]
        private static extern int BASS_ErrorGetCode();

        [DllImport("bass.dll")]
        private static extern bool BASS_Free();

        [DllImport("bass.dll")]
        private static extern int BASS_StreamCreateFile(bool mem, char[] file, int offset, int length, int flags);

        [DllImport("bass.dll")]
        private static extern void BASS_StreamFree(int handle);

        [DllImport("bass.dll")]
        private static extern bool BASS_StreamPlay(int handle, bool flush, int flags);

        [DllImport("bass.dll")]
        private static extern bool BASS_Stop();

        [DllImport("bass.dll")]
        private static extern bool BASS_Start();

        [DllImport("bass.dll")]
        private static extern int BASS_SetConfig(int option, int value);

        [DllImport("bass.dll")]
        private static extern bool BASS_Update();

        /// <summary>
        /// Releases the audio-stream and the Bass library
        /// </summary>
        /// <param name="disposing">true if called by Dispose() and false elsewhere</param>
        protected virtual void Dispose(bool disposing)
        {
            // This guard makes a repeated Dispose, or a finalizer run after Dispose, do nothing
            // instead of freeing the library twice.
            if (!this.isDisposed)
            {
                this.isDisposed = true;

                // The stream is freed before the library, because the handle belongs to the
                // library.
                closeStream();
                BASS_Free();
                // Resetting the flag allows a new BassPlayer to be created after this one.
                isInitialized = false;
            }
        }

        /// <summary>
        /// Checks if the version of the bass.dll is correctly configured automatic
        /// </summary>
        /// <returns></returns>
        public static bool isCorrectVersion()
        {
            return (BASS_GetVersion() == DESIRED_VERSION);
        }

        /// <summary>
        /// Returns the current version of the Bass-dll
        /// </summary>
        /// <returns></returns>
        public static int getVersion()
        {
            return BASS_GetVersion();
        }

        /// <summary>
        /// Opens an audio-stream
        /// </summary>
        /// <param name="path">the path to an MP3-file</param>
        public void openStream(string path)
        {
            // Any earlier stream is stopped and freed first, so at most one handle is held.
            closeStream();
            hstream = BASS_StreamCreateFile(false, (path + '\0').ToCharArray(), 0, 0, 0);
            // Bass returns 0 when it cannot create a stream, for example when the file is missing
            // or cannot be read.
            if (hstream == 0)
            {
                throw new Exception("Could not create audio stream. Error code: " + BASS_ErrorGetCode());
            }
        }

        /// <summary>
        /// Closes the previously loaded audio-stream
        /// </summary>
        public void closeStream()
        {
            // Playback is stopped before the handle is freed, so the update thread never works on
            // a freed stream.
            stopStream();
            if (hstream != 0)
            {
                BASS_StreamFree(hstream);
                hstream = 0;
            }
        }

        /// <summary>
        /// Plays the loaded audio-stream in a new thread and with looping
        /// </summary>
        public void playStream()
        {
            // isRunning is static, so only one playback loop runs at a time. A second call returns
            // without doing anything.
            if (isRunning)
            {
                return;
            }
            isRunning = true;
            
            // The flag is reset before each throw, so a failed start does not block later calls.
            if (hstream == 0)
            {
                isRunning = false;
                throw new Exception("No audio stream loaded");
            }

            BASS_Start();
            if (!BASS_StreamPlay(hstream, false, 4))
            {
                isRunning = false;
                throw new Exception("Failed to play audio stream. Error code: " + BASS_ErrorGetCode());
            }

            // The thread keeps calling BASS_Update until stopStream clears isRunning.
            t = new Thread(new ThreadStart(ThreadProc));
            t.Start();
        }

        /// <summary>
        /// Keeps playing the audio-stream while isRunning = true
        /// </summary>
        private static void ThreadProc()
        {
            // The stream is updated every 100 ms, so after stopping, the thread can take up to
            // about 100 ms to notice and exit.
            while (isRunning)
            {
                BASS_Update();
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Stops playing the audio-stream
        /// </summary>
        public void stopStream()
        {
            if (isRunning)
            {
                isRunning = false;
                // Join waits for the thread's next check of isRunning, so it is no longer inside
                // BASS_Update when the stream and the library are freed.
                t.Join();
                t = null;
                BASS_Stop();
            }

            isRunning = false;
        }
        
        #endregion

    }
}
