/*
 * Stand-in for bass.dll, the outside audio library that BassPlayer calls, built as libbass.so
 * for Mono. It exports the functions BassPlayer declares, with the signatures its DllImports
 * give, and does their work where this machine can: files are opened and decoded with
 * libsndfile, a playing stream decodes a part of itself on each BASS_Update and goes back to
 * its start when the loop flag is set. There is no sound device here, so instead of sound it
 * writes one line to stderr when a stream starts playing and one when it stops.
 *
 * Error codes of this stand-in, as BASS_ErrorGetCode gives them:
 *   0 none, 1 not initialised, 2 the file cannot be opened, 3 the file is no sound,
 *   4 no such stream handle.
 */
#include <pthread.h>
#include <stdio.h>
#include <string.h>
#include <sndfile.h>

#define STUB_VERSION 2           /* BassPlayer.DESIRED_VERSION */
#define FLAG_LOOP 4              /* the flag BassPlayer passes to BASS_StreamPlay */
#define MAX_STREAMS 16
#define MAX_CHANNELS 8

enum { ERROR_OK, ERROR_INIT, ERROR_FILEOPEN, ERROR_FORMAT, ERROR_HANDLE };

struct stream
{
	SNDFILE *file;
	SF_INFO info;
	int playing;
	int loop;
	char path[1024];
};

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static struct stream streams[MAX_STREAMS];
static int initialised = 0;
static int started = 0;
static int error_code = ERROR_OK;

static struct stream *find(int handle)
{
	if (handle < 1 || handle > MAX_STREAMS || streams[handle - 1].file == NULL)
	{
		error_code = ERROR_HANDLE;
		return NULL;
	}
	return &streams[handle - 1];
}

static void stop(struct stream *s)
{
	if (s->playing)
	{
		s->playing = 0;
		fprintf(stderr, "bass stand-in: stopped %s\n", s->path);
	}
}

static void release(struct stream *s)
{
	stop(s);
	sf_close(s->file);
	s->file = NULL;
}

int BASS_GetVersion(void)
{
	return STUB_VERSION;
}

int BASS_Init(int device, int freq, int flags, unsigned int win, unsigned int clsid)
{
	pthread_mutex_lock(&lock);
	initialised = 1;
	error_code = ERROR_OK;
	pthread_mutex_unlock(&lock);
	return 1;
}

int BASS_ErrorGetCode(void)
{
	return error_code;
}

int BASS_Free(void)
{
	int i;
	pthread_mutex_lock(&lock);
	for (i = 0; i < MAX_STREAMS; i++)
		if (streams[i].file != NULL)
			release(&streams[i]);
	initialised = 0;
	started = 0;
	pthread_mutex_unlock(&lock);
	return 1;
}

int BASS_StreamCreateFile(int mem, const char *file, int offset, int length, int flags)
{
	int i, handle = 0;
	SF_INFO info;
	SNDFILE *sf;

	pthread_mutex_lock(&lock);
	if (!initialised)
	{
		error_code = ERROR_INIT;
		pthread_mutex_unlock(&lock);
		return 0;
	}
	memset(&info, 0, sizeof(info));
	sf = sf_open(file, SFM_READ, &info);
	if (sf == NULL)
		error_code = (sf_error(NULL) == SF_ERR_SYSTEM) ? ERROR_FILEOPEN : ERROR_FORMAT;
	else if (info.channels > MAX_CHANNELS)
	{
		sf_close(sf);
		error_code = ERROR_FORMAT;
	}
	else
	{
		for (i = 0; i < MAX_STREAMS && streams[i].file != NULL; i++)
			;
		if (i == MAX_STREAMS)
		{
			sf_close(sf);
			error_code = ERROR_FILEOPEN;
		}
		else
		{
			streams[i].file = sf;
			streams[i].info = info;
			streams[i].playing = 0;
			streams[i].loop = 0;
			snprintf(streams[i].path, sizeof(streams[i].path), "%s", file);
			error_code = ERROR_OK;
			handle = i + 1;
		}
	}
	pthread_mutex_unlock(&lock);
	return handle;
}

void BASS_StreamFree(int handle)
{
	struct stream *s;
	pthread_mutex_lock(&lock);
	if ((s = find(handle)) != NULL)
		release(s);
	pthread_mutex_unlock(&lock);
}

int BASS_StreamPlay(int handle, int flush, int flags)
{
	struct stream *s;
	pthread_mutex_lock(&lock);
	s = find(handle);
	if (s != NULL)
	{
		if (flush)
			sf_seek(s->file, 0, SEEK_SET);
		s->loop = (flags & FLAG_LOOP) != 0;
		s->playing = 1;
		error_code = ERROR_OK;
		fprintf(stderr, "bass stand-in: playing %s (%d Hz, %d channels%s)\n", s->path,
		        s->info.samplerate, s->info.channels, s->loop ? ", looping" : "");
	}
	pthread_mutex_unlock(&lock);
	return s != NULL;
}

int BASS_Start(void)
{
	pthread_mutex_lock(&lock);
	started = initialised;
	error_code = initialised ? ERROR_OK : ERROR_INIT;
	pthread_mutex_unlock(&lock);
	return started;
}

int BASS_Stop(void)
{
	int i;
	pthread_mutex_lock(&lock);
	for (i = 0; i < MAX_STREAMS; i++)
		if (streams[i].file != NULL)
			stop(&streams[i]);
	started = 0;
	pthread_mutex_unlock(&lock);
	return 1;
}

int BASS_SetConfig(int option, int value)
{
	return value;
}

/* Decodes the next tenth of a second of every playing stream, the part a sound card would take. */
int BASS_Update(void)
{
	static short buffer[4800 * MAX_CHANNELS];
	int i;
	sf_count_t want, got;

	pthread_mutex_lock(&lock);
	for (i = 0; started && i < MAX_STREAMS; i++)
	{
		struct stream *s = &streams[i];
		if (s->file == NULL || !s->playing)
			continue;
		want = s->info.samplerate / 10;
		if (want < 1 || want > 4800)
			want = 4800;
		got = sf_readf_short(s->file, buffer, want);
		if (got < want)
		{
			if (s->loop)
				sf_seek(s->file, 0, SEEK_SET);
			else
				stop(s);
		}
	}
	pthread_mutex_unlock(&lock);
	return 1;
}
