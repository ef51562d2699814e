/* Stand-in for the cloud device service's native library (gcsdkcwrapper): no service, local state only. */
#include <stdio.h>
#include <time.h>

typedef void (*message_cb)(const char *message);
typedef void (*userstatus_cb)(int user_id);

#define CODE_LIFETIME 300

static int initialized;
static unsigned int seed;
static time_t start;

int clik_initialize(void)
{
    if (!initialized) {
        start = time(NULL);
        seed = (unsigned int)start * 2654435761u;
        initialized = 1;
    }
    return 1;
}

/* No message is ever sent here, so the message callback is not kept. */
void clik_subscribe_for_message(message_cb callback)
{
}

/* No user ever connects here, so the status callbacks are not kept. */
void clik_subscribe_for_userstatus(userstatus_cb connected, userstatus_cb disconnected)
{
}

/* The code changes when its life time runs out; life time is the seconds left. */
int clik_system_get_input_only_pairing_code(int *life_time_seconds, char *code)
{
    unsigned int elapsed, h;
    if (!initialized)
        return 0;
    elapsed = (unsigned int)(time(NULL) - start);
    h = (seed + elapsed / CODE_LIFETIME) * 2246822519u;
    h ^= h >> 15;
    *life_time_seconds = CODE_LIFETIME - (int)(elapsed % CODE_LIFETIME);
    snprintf(code, 9, "%08u", h % 100000000u);
    return 1;
}

