/*
 * Stand-in for the USB-CAN adapter's driver library (ECANVCI.dll) and for the DAB converter
 * board on the bus behind it. It exports only the calls ECAN.ECANDLL imports. The board keeps
 * the settings frames written to it, answers connect and read requests with them, follows
 * run/stop/error-reset, and queues monitor frames 48, 49 and 50 every 500 ms. One board per
 * process.
 * Build: gcc -shared -fPIC -o libECANVCI.so ECANVCI.c
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define STATUS_OK 1
#define STANDBY 0
#define RUN 1
#define FAULT 2
#define QUEUE_SIZE 256
#define MONITOR_MS 500

typedef struct {
    uint32_t ID;
    uint32_t TimeStamp;
    uint8_t TimeFlag;
    uint8_t SendType;
    uint8_t RemoteFlag;
    uint8_t ExternFlag;
    uint8_t DataLen;
    uint8_t Data[8];
    uint8_t Reserved[3];
} CAN_OBJ;

typedef struct {
    uint32_t ErrCode;
    uint8_t Passive_ErrData[3];
    uint8_t ArLost_ErrData;
} CAN_ERR_INFO;

typedef struct {
    uint32_t AccCode;
    uint32_t AccMask;
    uint32_t Reserved;
    uint8_t Filter;
    uint8_t Timing0;
    uint8_t Timing1;
    uint8_t Mode;
} INIT_CONFIG;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static uint8_t stored[64][8]; /* settings bytes, by the read ID that returns them */
static int state;
static unsigned error_bits;
static CAN_OBJ queue[QUEUE_SIZE];
static unsigned queue_head, queue_tail;
static long long next_monitor_ms;

static long long now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec * 1000LL + ts.tv_nsec / 1000000;
}

static void put_word(uint8_t *at, unsigned value)
{
    at[0] = (uint8_t)(value >> 8);
    at[1] = (uint8_t)value;
}

static uint8_t *queue_frame(uint32_t id)
{
    unsigned next = (queue_head + 1) % QUEUE_SIZE;
    CAN_OBJ *frame = &queue[queue_head];

    if (next == queue_tail) {
        return NULL; /* full: the frame is dropped, as on a bus nobody reads */
    }
    memset(frame, 0, sizeof *frame);
    frame->ID = id;
    frame->DataLen = 8;
    queue_head = next;
    return frame->Data;
}

static void queue_monitor(void)
{
    uint8_t *data = queue_frame(48);

    if (data) {
        if (state == RUN) {
            memcpy(data, &stored[16][3], 2);     /* VBUS: the Vbus setpoint */
            memcpy(data + 2, &stored[18][0], 2); /* IBUS: the Ibus setpoint */
            memcpy(data + 4, &stored[16][1], 2); /* VOUT: the Vsec setpoint */
            memcpy(data + 6, &stored[16][5], 2); /* IOUT: the Isec setpoint */
        } else {
            put_word(data + 2, 32800); /* 0 A */
            put_word(data + 6, 32800);
        }
    }
    data = queue_frame(49);
    if (data) {
        put_word(data, 32768); /* 0 W */
        put_word(data + 2, 25);
        data[4] = (uint8_t)state;
        put_word(data + 5, error_bits);
    }
    data = queue_frame(50);
    if (data) {
        put_word(data, 25);
    }
}

static void queue_settings(uint32_t id)
{
    uint8_t *data = queue_frame(id);

    if (data) {
        memcpy(data, stored[id], 8);
    }
}

static void board_receive(const CAN_OBJ *frame)
{
    static const uint8_t settings_ids[] = { 16, 18, 32, 34, 36, 38 };
    uint32_t id = frame->ID;

    if ((id >= 16 && id <= 19) || (id >= 32 && id <= 39)) {
        if (id & 1) {
            memcpy(stored[id - 1], frame->Data, 8);
        } else {
            queue_settings(id);
        }
    } else if (id == 1) {
        /* connect: the board answers with all its settings */
        for (unsigned i = 0; i < sizeof settings_ids; i++) {
            queue_settings(settings_ids[i]);
        }
    } else if (id == 3) {
        state = RUN;
    } else if (id == 4) {
        state = STANDBY;
    } else if (id == 6) {
        error_bits = 0;
        state = STANDBY;
    }
    /* 2 (disconnect), 13 and 14 (SPS on and off) need no answer. */
}

uint32_t OpenDevice(uint32_t device_type, uint32_t device_index, uint32_t reserved)
{
    const char *fault = getenv("ECANVCI_FAULT");

    pthread_mutex_lock(&lock);
    memset(stored, 0, sizeof stored);
    queue_head = queue_tail = 0;
    error_bits = fault ? (unsigned)strtoul(fault, NULL, 0) : 0;
    state = error_bits ? FAULT : STANDBY;
    next_monitor_ms = now_ms() + MONITOR_MS;
    pthread_mutex_unlock(&lock);
    return STATUS_OK;
}

uint32_t CloseDevice(uint32_t device_type, uint32_t device_index)
{
    return STATUS_OK;
}

uint32_t InitCAN(uint32_t device_type, uint32_t device_index, uint32_t can_index, INIT_CONFIG *config)
{
    return STATUS_OK;
}

uint32_t StartCAN(uint32_t device_type, uint32_t device_index, uint32_t can_index)
{
    return STATUS_OK;
}

uint32_t ResetCAN(uint32_t device_type, uint32_t device_index, uint32_t can_index)
{
    return STATUS_OK;
}

uint32_t ReadErrInfo(uint32_t device_type, uint32_t device_index, uint32_t can_index, CAN_ERR_INFO *info)
{
    memset(info, 0, sizeof *info);
    return STATUS_OK;
}

uint32_t Transmit(uint32_t device_type, uint32_t device_index, uint32_t can_index, const CAN_OBJ *frames, uint16_t count)
{
    pthread_mutex_lock(&lock);
    for (uint16_t i = 0; i < count; i++) {
        board_receive(&frames[i]);
    }
    pthread_mutex_unlock(&lock);
    return count;
}

uint32_t Receive(uint32_t device_type, uint32_t device_index, uint32_t can_index, CAN_OBJ *frames, uint32_t count, uint32_t wait_ms)
{
    uint32_t received = 0;

    pthread_mutex_lock(&lock);
    if (now_ms() >= next_monitor_ms) {
        next_monitor_ms = now_ms() + MONITOR_MS;
        queue_monitor();
    }
    while (received < count && queue_tail != queue_head) {
        frames[received++] = queue[queue_tail];
        queue_tail = (queue_tail + 1) % QUEUE_SIZE;
    }
    pthread_mutex_unlock(&lock);
    return received;
}
