/*
 * Stand-in for the native SkyNet network library: the functions that 001_SkyNet/src/Client.cs
 * imports, over one TCP connection to the host and port the client was created with.
 *
 * SkyNet_Connect opens the connection on a thread of its own. That thread reads the frames and
 * queues them, with the socket events, for SkyNet_Update, which hands them to the client's
 * callbacks on the calling thread (the game's main thread). Sends write on the caller's thread.
 *
 * Frame, all numbers little-endian:
 *     u32 length | u32 uniqueClassId | u64 route | payload
 * length counts the payload bytes only; the 16-byte header is not part of it.
 * route is the server type for a server message and the group id for a group message.
 * The server's first frame after connecting is the session frame: uniqueClassId 0,
 * route = the session id, payload = u32 server id. The connection counts as made (event 0)
 * once it has arrived.
 *
 * Socket events, the numbers of SkyNet.Client.Event; info is text, never a null pointer:
 *     0 connect success, 1 connect failure (refused, unreachable, timed out, closed before the
 *     session frame), 2 socket closed by the other side or an error, 4 a frame whose
 *     uniqueClassId no SkyNet_AddRawdataProtocol registered (the frame is dropped).
 * Closing by SkyNet_Close or SkyNet_DestoryClient reports nothing.
 */
#include <errno.h>
#include <netdb.h>
#include <netinet/in.h>
#include <netinet/tcp.h>
#include <poll.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <time.h>
#include <unistd.h>

enum
{
    kEventConnectSuccess = 0,
    kEventConnectFail = 1,
    kEventSocketClose = 2,
    kEventUnknownProtocol = 4,
};

typedef void (*ProtocolCallback)(void* obj, uint32_t uniqueClassId, const uint8_t* buffer, uint32_t len);
typedef void (*SocketEventCallback)(void* obj, int32_t e, const uint8_t* info, uint32_t len);

typedef struct Item
{
    struct Item* next;
    int isEvent;
    int32_t e;
    uint32_t uniqueClassId;
    uint32_t len;
    uint8_t data[];
} Item;

typedef struct
{
    char* host;
    uint32_t port;
    uint32_t timeout;
    void* obj;
    ProtocolCallback onProtocol;
    SocketEventCallback onSocketEvent;

    pthread_mutex_t lock;       /* queue, fd, closing, ids, session */
    pthread_mutex_t sendLock;   /* one frame at a time on the socket */
    Item* head;
    Item* tail;
    uint32_t* ids;
    size_t idCount;
    size_t idCapacity;
    int fd;
    int closing;
    int hasThread;
    pthread_t thread;
    uint64_t sessionId;
    uint32_t serverId;
} SkyNetClient;

static uint32_t read32(const uint8_t* p)
{
    return (uint32_t)p[0] | (uint32_t)p[1] << 8 | (uint32_t)p[2] << 16 | (uint32_t)p[3] << 24;
}

static uint64_t read64(const uint8_t* p)
{
    return (uint64_t)read32(p) | (uint64_t)read32(p + 4) << 32;
}

static void write32(uint8_t* p, uint32_t v)
{
    p[0] = (uint8_t)v;
    p[1] = (uint8_t)(v >> 8);
    p[2] = (uint8_t)(v >> 16);
    p[3] = (uint8_t)(v >> 24);
}

static void write64(uint8_t* p, uint64_t v)
{
    write32(p, (uint32_t)v);
    write32(p + 4, (uint32_t)(v >> 32));
}

static SkyNetClient* fromHandle(uint64_t clientHandle)
{
    return (SkyNetClient*)(uintptr_t)clientHandle;
}

static void push(SkyNetClient* c, int isEvent, int32_t e, uint32_t uniqueClassId, const void* data, uint32_t len)
{
    Item* item = malloc(sizeof(Item) + len + 1);
    if (item == NULL)
    {
        return;
    }
    item->next = NULL;
    item->isEvent = isEvent;
    item->e = e;
    item->uniqueClassId = uniqueClassId;
    item->len = len;
    if (len > 0)
    {
        memcpy(item->data, data, len);
    }
    item->data[len] = 0;
    pthread_mutex_lock(&c->lock);
    if (c->tail != NULL)
    {
        c->tail->next = item;
    }
    else
    {
        c->head = item;
    }
    c->tail = item;
    pthread_mutex_unlock(&c->lock);
}

static void pushEvent(SkyNetClient* c, int32_t e, const char* info)
{
    push(c, 1, e, 0, info, (uint32_t)strlen(info));
}

static void freeItems(Item* item)
{
    while (item != NULL)
    {
        Item* next = item->next;
        free(item);
        item = next;
    }
}

static int isClosing(SkyNetClient* c)
{
    pthread_mutex_lock(&c->lock);
    int closing = c->closing;
    pthread_mutex_unlock(&c->lock);
    return closing;
}

static int isRegistered(SkyNetClient* c, uint32_t uniqueClassId)
{
    int found = 0;
    pthread_mutex_lock(&c->lock);
    for (size_t i = 0; i < c->idCount && !found; ++i)
    {
        found = c->ids[i] == uniqueClassId;
    }
    pthread_mutex_unlock(&c->lock);
    return found;
}

static long long nowMs(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (long long)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
}

/* Connects one address, waiting in short slices so that SkyNet_Close can end the wait. */
static int connectAddress(SkyNetClient* c, const struct addrinfo* ai, long long deadline, char* error, size_t errorSize)
{
    int fd = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
    if (fd < 0)
    {
        snprintf(error, errorSize, "socket: %s", strerror(errno));
        return -1;
    }
    int flags = fcntl(fd, F_GETFL, 0);
    fcntl(fd, F_SETFL, flags | O_NONBLOCK);
    if (connect(fd, ai->ai_addr, ai->ai_addrlen) != 0)
    {
        if (errno != EINPROGRESS)
        {
            snprintf(error, errorSize, "connect: %s", strerror(errno));
            close(fd);
            return -1;
        }
        for (;;)
        {
            if (isClosing(c))
            {
                snprintf(error, errorSize, "closed");
                close(fd);
                return -1;
            }
            long long left = deadline < 0 ? 100 : deadline - nowMs();
            if (left <= 0)
            {
                snprintf(error, errorSize, "connect timeout");
                close(fd);
                return -1;
            }
            struct pollfd pfd = { fd, POLLOUT, 0 };
            int n = poll(&pfd, 1, left < 100 ? (int)left : 100);
            if (n > 0)
            {
                break;
            }
            if (n < 0 && errno != EINTR)
            {
                snprintf(error, errorSize, "poll: %s", strerror(errno));
                close(fd);
                return -1;
            }
        }
        int soError = 0;
        socklen_t soLen = sizeof(soError);
        getsockopt(fd, SOL_SOCKET, SO_ERROR, &soError, &soLen);
        if (soError != 0)
        {
            snprintf(error, errorSize, "connect: %s", strerror(soError));
            close(fd);
            return -1;
        }
    }
    fcntl(fd, F_SETFL, flags);
    int one = 1;
    setsockopt(fd, IPPROTO_TCP, TCP_NODELAY, &one, sizeof(one));
    return fd;
}

static int openConnection(SkyNetClient* c, char* error, size_t errorSize)
{
    char port[16];
    snprintf(port, sizeof(port), "%u", c->port);
    struct addrinfo hints;
    memset(&hints, 0, sizeof(hints));
    hints.ai_family = AF_UNSPEC;
    hints.ai_socktype = SOCK_STREAM;
    struct addrinfo* list = NULL;
    int rc = getaddrinfo(c->host, port, &hints, &list);
    if (rc != 0)
    {
        snprintf(error, errorSize, "%s: %s", c->host, gai_strerror(rc));
        return -1;
    }
    long long deadline = c->timeout > 0 ? nowMs() + c->timeout : -1;
    int fd = -1;
    for (struct addrinfo* ai = list; ai != NULL && fd < 0; ai = ai->ai_next)
    {
        fd = connectAddress(c, ai, deadline, error, errorSize);
    }
    freeaddrinfo(list);
    return fd;
}

static int readFull(int fd, uint8_t* buffer, size_t len)
{
    while (len > 0)
    {
        ssize_t n = recv(fd, buffer, len, 0);
        if (n < 0 && errno == EINTR)
        {
            continue;
        }
        if (n <= 0)
        {
            return -1;
        }
        buffer += n;
        len -= (size_t)n;
    }
    return 0;
}

static int writeFull(int fd, const uint8_t* buffer, size_t len)
{
    while (len > 0)
    {
        ssize_t n = send(fd, buffer, len, MSG_NOSIGNAL);
        if (n < 0 && errno == EINTR)
        {
            continue;
        }
        if (n <= 0)
        {
            return -1;
        }
        buffer += n;
        len -= (size_t)n;
    }
    return 0;
}

static void* connectionThread(void* arg)
{
    SkyNetClient* c = arg;
    char info[256];
    int fd = openConnection(c, info, sizeof(info));
    if (fd < 0)
    {
        if (!isClosing(c))
        {
            pushEvent(c, kEventConnectFail, info);
        }
        return NULL;
    }
    pthread_mutex_lock(&c->lock);
    c->fd = fd;
    int closing = c->closing;
    pthread_mutex_unlock(&c->lock);

    int gotSession = 0;
    snprintf(info, sizeof(info), "socket closed");
    while (!closing)
    {
        uint8_t header[16];
        if (readFull(fd, header, sizeof(header)) != 0)
        {
            break;
        }
        uint32_t len = read32(header);
        uint32_t uniqueClassId = read32(header + 4);
        uint64_t route = read64(header + 8);
        uint8_t* payload = malloc(len > 0 ? len : 1);
        if (payload == NULL)
        {
            snprintf(info, sizeof(info), "frame of %u bytes: out of memory", len);
            break;
        }
        if (readFull(fd, payload, len) != 0)
        {
            free(payload);
            break;
        }
        if (!gotSession)
        {
            pthread_mutex_lock(&c->lock);
            c->sessionId = route;
            c->serverId = len >= 4 ? read32(payload) : 0;
            pthread_mutex_unlock(&c->lock);
            gotSession = 1;
            pushEvent(c, kEventConnectSuccess, "");
        }
        else if (isRegistered(c, uniqueClassId))
        {
            push(c, 0, 0, uniqueClassId, payload, len);
        }
        else
        {
            char unknown[64];
            snprintf(unknown, sizeof(unknown), "unknown protocol %u", uniqueClassId);
            pushEvent(c, kEventUnknownProtocol, unknown);
        }
        free(payload);
        closing = isClosing(c);
    }

    pthread_mutex_lock(&c->sendLock);
    pthread_mutex_lock(&c->lock);
    c->fd = -1;
    closing = c->closing;
    pthread_mutex_unlock(&c->lock);
    close(fd);
    pthread_mutex_unlock(&c->sendLock);
    if (!closing)
    {
        if (gotSession)
        {
            pushEvent(c, kEventSocketClose, info);
        }
        else
        {
            pushEvent(c, kEventConnectFail, "closed before the session frame");
        }
    }
    return NULL;
}

/* Ends the connection thread, if one runs, without reporting an event. */
static void stopConnection(SkyNetClient* c)
{
    pthread_mutex_lock(&c->lock);
    c->closing = 1;
    if (c->fd >= 0)
    {
        shutdown(c->fd, SHUT_RDWR);
    }
    pthread_mutex_unlock(&c->lock);
    if (c->hasThread)
    {
        pthread_join(c->thread, NULL);
        c->hasThread = 0;
    }
}

static void sendFrame(uint64_t clientHandle, uint32_t uniqueClassId, uint64_t route, const uint8_t* buffer, uint32_t len)
{
    SkyNetClient* c = fromHandle(clientHandle);
    uint8_t header[16];
    write32(header, len);
    write32(header + 4, uniqueClassId);
    write64(header + 8, route);
    pthread_mutex_lock(&c->sendLock);
    pthread_mutex_lock(&c->lock);
    int fd = c->fd;
    pthread_mutex_unlock(&c->lock);
    /* Without a connection the message is dropped; a failed write shows up as a closed socket on
       the connection thread. */
    if (fd >= 0 && writeFull(fd, header, sizeof(header)) == 0 && len > 0)
    {
        writeFull(fd, buffer, len);
    }
    pthread_mutex_unlock(&c->sendLock);
}

uint64_t SkyNet_CreateClient(void* obj, const char* host, uint32_t port, uint32_t timeout, ProtocolCallback callback1, SocketEventCallback callback2)
{
    SkyNetClient* c = calloc(1, sizeof(SkyNetClient));
    if (c == NULL)
    {
        return 0;
    }
    c->host = strdup(host != NULL ? host : "");
    c->port = port;
    c->timeout = timeout;
    c->obj = obj;
    c->onProtocol = callback1;
    c->onSocketEvent = callback2;
    c->fd = -1;
    pthread_mutex_init(&c->lock, NULL);
    pthread_mutex_init(&c->sendLock, NULL);
    return (uint64_t)(uintptr_t)c;
}

void SkyNet_DestoryClient(uint64_t clientHandle)
{
    SkyNetClient* c = fromHandle(clientHandle);
    stopConnection(c);
    freeItems(c->head);
    free(c->ids);
    free(c->host);
    pthread_mutex_destroy(&c->lock);
    pthread_mutex_destroy(&c->sendLock);
    free(c);
}

void SkyNet_AddRawdataProtocol(uint64_t clientHandle, uint32_t uniqueClassId)
{
    SkyNetClient* c = fromHandle(clientHandle);
    pthread_mutex_lock(&c->lock);
    if (c->idCount == c->idCapacity)
    {
        size_t capacity = c->idCapacity > 0 ? c->idCapacity * 2 : 64;
        uint32_t* ids = realloc(c->ids, capacity * sizeof(uint32_t));
        if (ids != NULL)
        {
            c->ids = ids;
            c->idCapacity = capacity;
        }
    }
    if (c->idCount < c->idCapacity)
    {
        c->ids[c->idCount++] = uniqueClassId;
    }
    pthread_mutex_unlock(&c->lock);
}

uint64_t SkyNet_SessionId(uint64_t clientHandle)
{
    SkyNetClient* c = fromHandle(clientHandle);
    pthread_mutex_lock(&c->lock);
    uint64_t sessionId = c->sessionId;
    pthread_mutex_unlock(&c->lock);
    return sessionId;
}

uint32_t SkyNet_ServerId(uint64_t clientHandle)
{
    SkyNetClient* c = fromHandle(clientHandle);
    pthread_mutex_lock(&c->lock);
    uint32_t serverId = c->serverId;
    pthread_mutex_unlock(&c->lock);
    return serverId;
}

/* A connect while connected ends the old connection first. */
void SkyNet_Connect(uint64_t clientHandle)
{
    SkyNetClient* c = fromHandle(clientHandle);
    stopConnection(c);
    pthread_mutex_lock(&c->lock);
    c->closing = 0;
    c->sessionId = 0;
    c->serverId = 0;
    pthread_mutex_unlock(&c->lock);
    if (pthread_create(&c->thread, NULL, connectionThread, c) == 0)
    {
        c->hasThread = 1;
    }
    else
    {
        pushEvent(c, kEventConnectFail, "no thread for the connection");
    }
}

/* Ends the connection; what it had queued and not yet delivered is dropped. */
void SkyNet_Close(uint64_t clientHandle)
{
    SkyNetClient* c = fromHandle(clientHandle);
    stopConnection(c);
    pthread_mutex_lock(&c->lock);
    Item* items = c->head;
    c->head = NULL;
    c->tail = NULL;
    pthread_mutex_unlock(&c->lock);
    freeItems(items);
}

/* Delivers what the connection queued, in order, without holding the lock, so a callback may
   send, close or connect again. */
void SkyNet_Update(uint64_t clientHandle)
{
    SkyNetClient* c = fromHandle(clientHandle);
    pthread_mutex_lock(&c->lock);
    Item* item = c->head;
    c->head = NULL;
    c->tail = NULL;
    pthread_mutex_unlock(&c->lock);
    while (item != NULL)
    {
        Item* next = item->next;
        if (item->isEvent)
        {
            c->onSocketEvent(c->obj, item->e, item->data, item->len);
        }
        else
        {
            c->onProtocol(c->obj, item->uniqueClassId, item->data, item->len);
        }
        free(item);
        item = next;
    }
}

void SkyNet_SendServerMessage(uint64_t clientHandle, uint32_t uniqueClassId, uint32_t serverType, const uint8_t* buffer, uint32_t len)
{
    sendFrame(clientHandle, uniqueClassId, serverType, buffer, len);
}

void SkyNet_SendGroupMessage(uint64_t clientHandle, uint32_t uniqueClassId, uint64_t groupId, const uint8_t* buffer, uint32_t len)
{
    sendFrame(clientHandle, uniqueClassId, groupId, buffer, len);
}
