/* Stand-in for the camera maker's native SDK (pssdk_64.dll), built as a Linux shared object
 * under the name PSSDK's Lib loads. It is not the real SDK: it simulates cameras on a USB bus
 * so that PSSDK and AutoShoot run without one. Read when a camera manager is made:
 *   PSSDK_STUB_CAMERAS       cameras attached (default 1)
 *   PSSDK_STUB_PLUG_MS       attach them that many milliseconds later, announced as connected
 *   PSSDK_STUB_BAD_CAMERAS   more cameras that fail to initialise (reported once, never listed)
 *   PSSDK_STUB_UNPLUG_AFTER  unplug a camera when a shot is asked for after that many shots
 * Events come from one thread of its own, which holds no lock while it calls back. */
#include <fcntl.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <time.h>
#include <uchar.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
#define UNLINK(head, x) for (__typeof__(x) *pp = &(head); *pp; pp = &(*pp)->next) if (*pp == (x)) { *pp = (x)->next; break; }

enum { PS_OK, PS_FAILED, PS_ALREADY_RUNNING, PS_INVALID_PARAMETER, PS_READ_ONLY, PS_NOT_SUPPORTED,
       PS_CAMERA_INIT_FAILED, PS_CAMERA_DISCONNECTED };
enum { PROP_MODE, PROP_SIZE, PROP_WB, PROP_ISO, PROP_BATTERY, PROP_COUNT };
enum { K_BUFFER, K_MANAGER, K_SESSION, K_SUB };                       /* kinds of handle */
enum { E_LIST, E_INIT_ERROR, E_PREVIEW, E_SHOOT, E_DOWNLOAD, E_PROP_LIST, E_PROP,
       E_ZOOM, E_ZOOM_DONE, E_FOCUS, E_CAM_ERROR };                   /* kinds of event */
enum { PENDING, LISTED, GONE };                                       /* camera states */
enum { MAX_ZOOM = 10, MAX_FOCUS = 100, PREVIEW_MS = 200 };

typedef struct { int id; char name[64]; char psmVersion[16]; char systemId[64]; char serialNumber[32]; } CameraInfo;
typedef struct { int id; char name[64]; } FileInfo;
typedef struct { int isReadOnly; int length; int32_t *values; int32_t *ext; } PropDesc;
typedef struct { uint32_t magic; int kind; size_t size; } Header;

typedef struct File { FileInfo info; unsigned char *data; struct File *next; } File;
typedef struct Camera {
    CameraInfo info; int state, bad, shots, unplugAfter, nextFile, zoom, focus, prop[PROP_COUNT];
    double plugAt; File *files; struct Manager *manager; struct Camera *next;
} Camera;
typedef struct Manager { Camera *cameras; struct Manager *next; } Manager;
typedef struct Session { Camera *camera; int preview, frame; double nextFrame; struct Session *next; } Session;
typedef struct Sub { void *owner; int kind; void *callback, *context; struct Sub *next; } Sub;
typedef struct Event { Sub *sub; int a; void *buf; struct Event *next; } Event;

typedef struct { int value; const char *name; int width, height; } Value;
static const char *propNames[PROP_COUNT] = { "Shooting mode", "Image size", "White balance", "ISO speed", "Battery level" };
static const Value propValues[PROP_COUNT][4] = {
    { { 0, "Auto" }, { 1, "Manual" } },
    { { 0, "Large", 160, 120 }, { 1, "Medium", 80, 60 }, { 2, "Small", 40, 30 } },
    { { 0, "Auto" }, { 1, "Daylight" }, { 2, "Cloudy" }, { 3, "Tungsten" } },
    { { 100, "ISO 100" }, { 200, "ISO 200" }, { 400, "ISO 400" }, { 800, "ISO 800" } },
    { { 0, "Low" }, { 1, "Half" }, { 2, "Full" } },
};
static const int propValueCount[PROP_COUNT] = { 2, 3, 4, 4, 3 };
static const int propDefaults[PROP_COUNT] = { 0, 0, 0, 100, 2 };

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int lockFile = -1, threadStarted, nextCameraId = 1;
static Manager *managers;
static Session *sessions;
static Sub *subs;
static Event *events, *lastEvent;

static double now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000.0 + t.tv_nsec / 1e6;
}

static int done(int result)
{
    pthread_mutex_unlock(&lock);
    return result;
}

static void *alloc(int kind, size_t size)
{
    Header *h = calloc(1, sizeof(Header) + size);
    h->magic = 0x50535344;
    h->kind = kind;
    h->size = size;
    return h + 1;
}

static void release(void *p)
{
    if (p) free((Header *)p - 1);
}

static void *copy(const void *data, size_t size)
{
    return memcpy(alloc(K_BUFFER, size), data, size);
}

/* Queues the event for every subscription of that kind on owner; each gets its own copy of data. */
static void raise_event(void *owner, int kind, int a, const void *data, size_t size)
{
    for (Sub *s = subs; s; s = s->next) {
        if (s->owner != owner || s->kind != kind) continue;
        Event *e = calloc(1, sizeof(Event));
        e->sub = s;
        e->a = a;
        e->buf = data ? copy(data, size) : NULL;
        if (lastEvent) lastEvent->next = e; else events = e;
        lastEvent = e;
    }
}

/* Raises an event on every session open on the camera. */
static void raise_camera(Camera *c, int kind, int a)
{
    for (Session *s = sessions; s; s = s->next)
        if (s->camera == c) raise_event(s, kind, a, NULL, 0);
}

static void tick(double now)
{
    for (Manager *m = managers; m; m = m->next)
        for (Camera *c = m->cameras; c; c = c->next) {
            if (c->state != PENDING || now < c->plugAt) continue;
            if (c->bad) {
                char16_t id[64] = { 0 };
                for (int i = 0; c->info.systemId[i]; i++) id[i] = (char16_t)c->info.systemId[i];
                raise_event(m, E_INIT_ERROR, PS_CAMERA_INIT_FAILED, id, sizeof id);
                c->state = GONE;
            } else {
                c->state = LISTED;
                raise_event(m, E_LIST, 1, &c->info, sizeof(CameraInfo));
            }
        }
    for (Session *s = sessions; s; s = s->next)
        if (s->preview && s->camera->state == LISTED && now >= s->nextFrame) {
            s->nextFrame = now + PREVIEW_MS;
            raise_event(s, E_PREVIEW, 0, NULL, 0);
        }
}

/* Runs on a thread of its own per event, so that no thread the runtime attached outlives its callback. */
static void *deliver(void *arg)
{
    Event *e = arg;
    void *cb = e->sub->callback, *ctx = e->sub->context;
    switch (e->sub->kind) {
    case E_LIST: ((void (*)(void *, void *, int))cb)(ctx, e->buf, e->a); break;
    case E_INIT_ERROR: case E_DOWNLOAD: ((void (*)(void *, int, void *))cb)(ctx, e->a, e->buf); break;
    case E_SHOOT: ((void (*)(void *, void *))cb)(ctx, e->buf); break;
    case E_PREVIEW: case E_PROP_LIST: case E_ZOOM_DONE: ((void (*)(void *))cb)(ctx); break;
    default: ((void (*)(void *, int))cb)(ctx, e->a);
    }
    return NULL;
}

static void *event_thread(void *arg)
{
    (void)arg;
    for (;;) {
        pthread_mutex_lock(&lock);
        tick(now_ms());
        Event *e = events;
        Sub sub;
        if (e) {
            events = e->next;
            if (!events) lastEvent = NULL;
            sub = *e->sub;  /* the callback may free the subscription */
            e->sub = &sub;
        }
        pthread_mutex_unlock(&lock);
        if (!e) {
            usleep(10000);
            continue;
        }
        /* the callback owns e->buf and frees it with PSFree */
        pthread_t t;
        if (pthread_create(&t, NULL, deliver, e) == 0) pthread_join(t, NULL);
        free(e);
    }
    return NULL;
}

/* A 24-bit BMP of w x h whose pattern follows seed. */
static unsigned char *make_bmp(int w, int h, int seed, size_t *size)
{
    int row = (w * 3 + 3) & ~3;
    *size = 54 + (size_t)row * h;
    unsigned char *b = alloc(K_BUFFER, *size);
    uint32_t header[13] = { (uint32_t)*size, 0, 54, 40, (uint32_t)w, (uint32_t)h, 1 | 24 << 16, 0, (uint32_t)row * h, 2835, 2835, 0, 0 };
    b[0] = 'B';
    b[1] = 'M';
    memcpy(b + 2, header, sizeof header);
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            unsigned char *p = b + 54 + y * row + x * 3;
            p[0] = (unsigned char)(x * 4 + seed * 8);
            p[1] = (unsigned char)(y * 4);
            p[2] = (unsigned char)(seed * 16);
        }
    return b;
}

static int env(const char *name, int fallback)
{
    const char *v = getenv(name);
    return v && *v ? atoi(v) : fallback;
}

EXPORT int PSInitializeSDK(void)
{
    char path[512];
    const char *tmp = getenv("TMPDIR");
    snprintf(path, sizeof path, "%s/pssdk_stub.lock", tmp && *tmp ? tmp : "/tmp");
    int fd = open(path, O_RDWR | O_CREAT, 0666);
    if (fd < 0) return PS_FAILED;
    if (flock(fd, LOCK_EX | LOCK_NB) != 0) {
        close(fd);
        return PS_ALREADY_RUNNING;
    }
    pthread_mutex_lock(&lock);
    lockFile = fd;
    if (!threadStarted) {
        pthread_t t;
        threadStarted = pthread_create(&t, NULL, event_thread, NULL) == 0;
        if (threadStarted) pthread_detach(t);
    }
    return done(PS_OK);
}

EXPORT int PSTerminateSDK(void)
{
    pthread_mutex_lock(&lock);
    if (lockFile >= 0) close(lockFile);
    lockFile = -1;
    return done(PS_OK);
}

EXPORT void *PSGetCameraManager(void)
{
    int good = env("PSSDK_STUB_CAMERAS", 1), bad = env("PSSDK_STUB_BAD_CAMERAS", 0);
    int plugMs = env("PSSDK_STUB_PLUG_MS", 0), unplugAfter = env("PSSDK_STUB_UNPLUG_AFTER", -1);
    pthread_mutex_lock(&lock);
    Manager *m = alloc(K_MANAGER, sizeof(Manager));
    Camera **tail = &m->cameras;
    for (int i = 0; i < good + bad; i++) {
        Camera *c = calloc(1, sizeof(Camera));
        int id = nextCameraId++;
        c->info.id = id;
        snprintf(c->info.name, sizeof c->info.name, "Stub Camera %d", id);
        snprintf(c->info.psmVersion, sizeof c->info.psmVersion, "1.0.%d", id);
        snprintf(c->info.systemId, sizeof c->info.systemId, "USB\\STUB\\%04d", id);
        snprintf(c->info.serialNumber, sizeof c->info.serialNumber, "SN%06d", id);
        c->bad = i >= good;
        /* a bad camera's initialisation fails a moment after it is attached */
        c->plugAt = now_ms() + plugMs + (c->bad ? 100 : 0);
        c->state = plugMs || c->bad ? PENDING : LISTED;
        c->unplugAfter = unplugAfter;
        c->focus = MAX_FOCUS / 2;
        memcpy(c->prop, propDefaults, sizeof c->prop);
        c->manager = m;
        *tail = c;
        tail = &c->next;
    }
    m->next = managers;
    managers = m;
    pthread_mutex_unlock(&lock);
    return m;
}

static void *subscribe(void *owner, int kind, void *callback, void *context)
{
    if (!owner || !callback) return NULL;
    pthread_mutex_lock(&lock);
    Sub *s = alloc(K_SUB, sizeof(Sub));
    *s = (Sub){ owner, kind, callback, context, subs };
    subs = s;
    pthread_mutex_unlock(&lock);
    return s;
}

EXPORT void *PSCameraListChangedSubscribe(void *o, void *cb, void *ctx) { return subscribe(o, E_LIST, cb, ctx); }
EXPORT void *PSCameraInitializationErrorSubscribe(void *o, void *cb, void *ctx) { return subscribe(o, E_INIT_ERROR, cb, ctx); }
EXPORT void *PSNewPreviewFrameSubscribe(void *o, void *cb, void *ctx) { return subscribe(o, E_PREVIEW, cb, ctx); }
EXPORT void *PSShootCompletedSubscribe(void *o, void *cb, void *ctx) { return subscribe(o, E_SHOOT, cb, ctx); }
EXPORT void *PSDownloadCompletedSubscribe(void *o, void *cb, void *ctx) { return subscribe(o, E_DOWNLOAD, cb, ctx); }
EXPORT void *PSPropertyListChangedSubscribe(void *o, void *cb, void *ctx) { return subscribe(o, E_PROP_LIST, cb, ctx); }
EXPORT void *PSPropertyChangedSubscribe(void *o, void *cb, void *ctx) { return subscribe(o, E_PROP, cb, ctx); }
EXPORT void *PSZoomChangedSubscribe(void *o, void *cb, void *ctx) { return subscribe(o, E_ZOOM, cb, ctx); }
EXPORT void *PSZoomCompletedSubscribe(void *o, void *cb, void *ctx) { return subscribe(o, E_ZOOM_DONE, cb, ctx); }
EXPORT void *PSFocusChangedSubscribe(void *o, void *cb, void *ctx) { return subscribe(o, E_FOCUS, cb, ctx); }
EXPORT void *PSCameraErrorSubscribe(void *o, void *cb, void *ctx) { return subscribe(o, E_CAM_ERROR, cb, ctx); }

/* Frees a buffer or an object; freeing a subscription ends it and drops its queued events. */
EXPORT int PSFree(void *p)
{
    if (!p) return PS_OK;
    Header *h = (Header *)p - 1;
    pthread_mutex_lock(&lock);
    if (h->magic != 0x50535344) return done(PS_INVALID_PARAMETER);
    h->magic = 0;
    if (h->kind == K_SUB) {
        Sub *s = p;
        UNLINK(subs, s);
        lastEvent = NULL;
        for (Event **pe = &events; *pe;) {
            Event *e = *pe;
            if (e->sub == s) {
                *pe = e->next;
                release(e->buf);
                free(e);
            } else {
                lastEvent = e;
                pe = &e->next;
            }
        }
    } else if (h->kind == K_SESSION) {
        Session *s = p;
        UNLINK(sessions, s);
    } else if (h->kind == K_MANAGER) {
        Manager *m = p;
        UNLINK(managers, m);
        while (m->cameras) {
            Camera *c = m->cameras;
            m->cameras = c->next;
            for (File *f; (f = c->files); c->files = f->next, release(f->data), free(f)) {}
            free(c);
        }
    }
    release(p);
    return done(PS_OK);
}

static Camera *find_camera(Manager *m, int id)
{
    for (Camera *c = m->cameras; c; c = c->next)
        if (c->info.id == id && !c->bad) return c;
    return NULL;
}

EXPORT int PSGetCameraList(Manager *m, CameraInfo **data, int *length)
{
    pthread_mutex_lock(&lock);
    int n = 0;
    for (Camera *c = m->cameras; c; c = c->next) n += c->state == LISTED;
    *data = alloc(K_BUFFER, sizeof(CameraInfo) * (n ? n : 1));
    *length = 0;
    for (Camera *c = m->cameras; c; c = c->next)
        if (c->state == LISTED) (*data)[(*length)++] = c->info;
    return done(PS_OK);
}

EXPORT int PSGetCameraInfo(Manager *m, int id, CameraInfo **info)
{
    pthread_mutex_lock(&lock);
    Camera *c = find_camera(m, id);
    if (!c) return done(PS_INVALID_PARAMETER);
    *info = copy(&c->info, sizeof(CameraInfo));
    return done(PS_OK);
}

EXPORT int PSGetCameraConnectionState(Manager *m, int id, int *state)
{
    pthread_mutex_lock(&lock);
    Camera *c = find_camera(m, id);
    if (!c) return done(PS_INVALID_PARAMETER);
    *state = c->state == LISTED;
    return done(PS_OK);
}

EXPORT int PSOpenSession(Manager *m, int id, Session **session)
{
    pthread_mutex_lock(&lock);
    Camera *c = find_camera(m, id);
    if (!c || c->state != LISTED) return done(PS_INVALID_PARAMETER);
    Session *s = alloc(K_SESSION, sizeof(Session));
    s->camera = c;
    s->next = sessions;
    sessions = s;
    *session = s;
    return done(PS_OK);
}

/* Locks and checks that the session's camera is still plugged in. */
#define BEGIN(session) \
    Session *s = (session); \
    Camera *c = s->camera; \
    pthread_mutex_lock(&lock); \
    if (c->state != LISTED) return done(PS_CAMERA_DISCONNECTED)

EXPORT int PSSetPreviewState(Session *session, int state)
{
    BEGIN(session);
    s->preview = state == 1;
    s->nextFrame = now_ms() + PREVIEW_MS;
    return done(PS_OK);
}

EXPORT int PSGetPreviewState(Session *session, int *state)
{
    BEGIN(session);
    *state = s->preview;
    return done(PS_OK);
}

EXPORT int PSGetPreviewFrame(Session *session, unsigned char **data, int *length)
{
    BEGIN(session);
    if (!s->preview) return done(PS_FAILED);
    size_t size;
    *data = make_bmp(64, 48, ++s->frame, &size);
    *length = (int)size;
    return done(PS_OK);
}

EXPORT int PSShoot(Session *session)
{
    BEGIN(session);
    if (c->unplugAfter >= 0 && c->shots >= c->unplugAfter) {
        c->state = GONE;
        raise_camera(c, E_CAM_ERROR, PS_CAMERA_DISCONNECTED);
        raise_event(c->manager, E_LIST, 0, &c->info, sizeof(CameraInfo));
        return done(PS_OK);
    }
    c->shots++;
    File *f = calloc(1, sizeof(File));
    f->info.id = ++c->nextFile;
    snprintf(f->info.name, sizeof f->info.name, "IMG_%04d.BMP", f->info.id);
    size_t size;
    const Value *v = &propValues[PROP_SIZE][c->prop[PROP_SIZE]];
    f->data = make_bmp(v->width, v->height, c->shots, &size);
    f->next = c->files;
    c->files = f;
    raise_event(s, E_SHOOT, 0, &f->info, sizeof(FileInfo));
    return done(PS_OK);
}

static File **find_file(Camera *c, int id)
{
    File **pf = &c->files;
    while (*pf && (*pf)->info.id != id) pf = &(*pf)->next;
    return *pf ? pf : NULL;
}

static void delete_file(File **pf)
{
    File *f = *pf;
    *pf = f->next;
    release(f->data);
    free(f);
}

EXPORT int PSGetFileList(Session *session, FileInfo **data, int *length)
{
    BEGIN(session);
    int n = 0;
    for (File *f = c->files; f; f = f->next) n++;
    *data = alloc(K_BUFFER, sizeof(FileInfo) * (n ? n : 1));
    *length = n;
    for (File *f = c->files; f; f = f->next) (*data)[--n] = f->info;
    return done(PS_OK);
}

EXPORT int PSDownloadFile(Session *session, int id, void **data, int *length)
{
    BEGIN(session);
    File **pf = find_file(c, id);
    if (!pf) return done(PS_INVALID_PARAMETER);
    size_t size = ((Header *)(*pf)->data - 1)->size;
    *data = copy((*pf)->data, size);
    *length = (int)size;
    return done(PS_OK);
}

EXPORT int PSDownloadFileTo(Session *session, int id, const char *path, int remove)
{
    BEGIN(session);
    File **pf = find_file(c, id);
    if (!pf) return done(PS_INVALID_PARAMETER);
    FILE *out = fopen(path, "wb");
    if (!out) return done(PS_FAILED);
    size_t size = ((Header *)(*pf)->data - 1)->size;
    int written = fwrite((*pf)->data, 1, size, out) == size;
    if (fclose(out) != 0 || !written) return done(PS_FAILED);
    if (remove) delete_file(pf);
    raise_event(s, E_DOWNLOAD, id, path, strlen(path) + 1);
    return done(PS_OK);
}

EXPORT int PSDeleteFile(Session *session, int id)
{
    BEGIN(session);
    File **pf = find_file(c, id);
    if (!pf) return done(PS_INVALID_PARAMETER);
    delete_file(pf);
    return done(PS_OK);
}

/* In the Auto shooting mode the camera lists no white balance and no ISO speed. */
static int listed_prop(Camera *c, int prop)
{
    return prop >= 0 && prop < PROP_COUNT && (c->prop[PROP_MODE] == 1 || (prop != PROP_WB && prop != PROP_ISO));
}

static const Value *find_value(int prop, int value)
{
    if (prop < 0 || prop >= PROP_COUNT) return NULL;
    for (int i = 0; i < propValueCount[prop]; i++)
        if (propValues[prop][i].value == value) return &propValues[prop][i];
    return NULL;
}

/* Sets a property, raising PropertyChanged (and PropertyListChanged for the mode) on a real change. */
static void set_prop(Camera *c, int prop, int value)
{
    if (c->prop[prop] == value) return;
    c->prop[prop] = value;
    raise_camera(c, E_PROP, prop);
    if (prop == PROP_MODE) raise_camera(c, E_PROP_LIST, 0);
}

EXPORT int PSGetPropertyList(Session *session, int32_t **data, int *length)
{
    BEGIN(session);
    *data = alloc(K_BUFFER, sizeof(int32_t) * PROP_COUNT);
    *length = 0;
    for (int p = 0; p < PROP_COUNT; p++)
        if (listed_prop(c, p)) (*data)[(*length)++] = p;
    return done(PS_OK);
}

EXPORT int PSGetPropertyName(int prop, const char **name)
{
    if (prop < 0 || prop >= PROP_COUNT) return PS_INVALID_PARAMETER;
    *name = propNames[prop];
    return PS_OK;
}

EXPORT int PSGetPropertyValName(int prop, int value, const char **name)
{
    const Value *v = find_value(prop, value);
    if (!v) return PS_INVALID_PARAMETER;
    *name = v->name;
    return PS_OK;
}

EXPORT int PSGetPropertyData(Session *session, int prop, int *value)
{
    BEGIN(session);
    if (!listed_prop(c, prop)) return done(PS_INVALID_PARAMETER);
    *value = c->prop[prop];
    return done(PS_OK);
}

EXPORT int PSSetPropertyData(Session *session, int prop, int value)
{
    BEGIN(session);
    if (!listed_prop(c, prop) || !find_value(prop, value)) return done(PS_INVALID_PARAMETER);
    if (prop == PROP_BATTERY) return done(PS_READ_ONLY);
    set_prop(c, prop, value);
    return done(PS_OK);
}

EXPORT int PSGetPropertyDesc(Session *session, int prop, PropDesc **desc)
{
    BEGIN(session);
    if (!listed_prop(c, prop)) return done(PS_INVALID_PARAMETER);
    int n = propValueCount[prop];
    PropDesc *d = alloc(K_BUFFER, sizeof(PropDesc) + sizeof(int32_t) * 3 * n);
    d->isReadOnly = prop == PROP_BATTERY;
    d->length = n;
    d->values = (int32_t *)(d + 1);
    d->ext = prop == PROP_SIZE ? d->values + n : NULL;
    for (int i = 0; i < n; i++) {
        d->values[i] = propValues[prop][i].value;
        if (d->ext) {
            d->ext[2 * i] = propValues[prop][i].width;
            d->ext[2 * i + 1] = propValues[prop][i].height;
        }
    }
    *desc = d;
    return done(PS_OK);
}

EXPORT int PSGetMaximumZoom(Session *session, int *zoom)
{
    BEGIN(session);
    *zoom = MAX_ZOOM;
    return done(PS_OK);
}

EXPORT int PSGetZoom(Session *session, int *zoom)
{
    BEGIN(session);
    *zoom = c->zoom;
    return done(PS_OK);
}

static int set_zoom(Camera *c, int zoom)
{
    if (zoom < 0 || zoom > MAX_ZOOM) return PS_INVALID_PARAMETER;
    if (zoom != c->zoom) raise_camera(c, E_ZOOM, zoom);
    c->zoom = zoom;
    raise_camera(c, E_ZOOM_DONE, 0);
    return PS_OK;
}

EXPORT int PSSetZoom(Session *session, int zoom)
{
    BEGIN(session);
    return done(set_zoom(c, zoom));
}

EXPORT int PSGetFocus(Session *session, int *focus)
{
    BEGIN(session);
    *focus = c->focus;
    return done(PS_OK);
}

static int set_focus(Camera *c, int focus)
{
    if (focus < 0 || focus > MAX_FOCUS) return PS_INVALID_PARAMETER;
    if (focus != c->focus) raise_camera(c, E_FOCUS, focus);
    c->focus = focus;
    return PS_OK;
}

EXPORT int PSSetFocus(Session *session, int focus)
{
    BEGIN(session);
    return done(set_focus(c, focus));
}

EXPORT int PSFocusShift(Session *session, int shift)
{
    BEGIN(session);
    return done(set_focus(c, c->focus + shift));
}

EXPORT int PSResetCamera(Session *session)
{
    BEGIN(session);
    for (int p = 0; p < PROP_BATTERY; p++) set_prop(c, p, propDefaults[p]);
    set_zoom(c, 0);
    set_focus(c, MAX_FOCUS / 2);
    return done(PS_OK);
}

EXPORT int PSIsVideoSupported(Session *session, int *supported)
{
    BEGIN(session);
    *supported = 0;
    return done(PS_OK);
}

/* The exports that only answer, while the session's camera is plugged in. */
static int answer(Session *session, int result)
{
    BEGIN(session);
    return done(result);
}

EXPORT int PSUpdateAEAF(Session *s) { return answer(s, PS_OK); }
EXPORT int PSStartVideo(Session *s) { return answer(s, PS_NOT_SUPPORTED); }
EXPORT int PSStopVideo(Session *s) { return answer(s, PS_NOT_SUPPORTED); }
EXPORT int PSPowerDown(Session *s) { return answer(s, PS_OK); }
