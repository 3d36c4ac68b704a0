/*
 * Stand-in for the PC speaker behind kernel32's Beep, built as libkernel32.so and reached
 * under Mono through the dllmap in App.config. There is no speaker here: Beep writes a line
 * with the frequency and the duration to stderr and blocks for the duration, as a tone would.
 * A frequency outside 37 to 32767 Hz, which a PC speaker cannot sound, fails at once.
 */
#include <stdio.h>
#include <time.h>

int Beep(int freq, int duration)
{
	struct timespec t;

	if (freq < 37 || freq > 32767)
		return 0;
	fprintf(stderr, "beep stand-in: %d Hz for %d ms\n", freq, duration);
	if (duration > 0)
	{
		t.tv_sec = duration / 1000;
		t.tv_nsec = (long)(duration % 1000) * 1000000L;
		nanosleep(&t, NULL);
	}
	return 1;
}
