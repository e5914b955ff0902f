/* Stands in for HttpHelper_un.dll (the vendor's native HTTP helper): plain HTTP/1.0 over
 * sockets (no TLS). SendHttpRequest for one-shot calls; CreateHttpRequest/AppendHeaderField/
 * AppendField/SetBody/ExecuteRequest for the handle API; FreeMemory frees what it returned.
 * Strings are UTF-8; returned bodies are malloc'd and NUL-terminated. 0 = a response arrived. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <unistd.h>
#include <netdb.h>
#include <sys/socket.h>
#include <sys/time.h>

typedef struct { char *method, *url, *headers, *body; } req_t;

static char *dupstr(const char *s) { return strdup(s ? s : ""); }

static void append(char **dst, const char *s) {
    size_t a = strlen(*dst), b = strlen(s);
    *dst = realloc(*dst, a + b + 1);
    memcpy(*dst + a, s, b + 1);
}

/* Percent-encodes bytes a raw URL may not carry (non-ASCII, space). */
static char *encode_path(const char *p) {
    char *o = malloc(strlen(p) * 3 + 1), *q = o;
    for (; *p; p++) {
        unsigned char c = (unsigned char)*p;
        if (c >= 0x80 || c == ' ') q += sprintf(q, "%%%02X", c);
        else *q++ = c;
    }
    *q = 0;
    return o;
}

static int do_request(const char *method, const char *url, const char *headers, const char *body,
                      int timeout_ms, int64_t *code, char **out) {
    *out = NULL;
    if (code) *code = 0;
    if (strncmp(url, "http://", 7) != 0) return 1;          /* only plain http here */
    const char *h = url + 7, *slash = strchr(h, '/');
    char host[256], port[16] = "80";
    size_t hl = slash ? (size_t)(slash - h) : strlen(h);
    if (hl >= sizeof host) return 2;
    memcpy(host, h, hl); host[hl] = 0;
    char *colon = strchr(host, ':');
    if (colon) { *colon = 0; snprintf(port, sizeof port, "%s", colon + 1); }
    struct addrinfo hints = {0}, *ai;
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(host, port, &hints, &ai) != 0) return 3;
    int fd = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
    if (timeout_ms <= 0) timeout_ms = 30000;
    struct timeval tv = { timeout_ms / 1000, (timeout_ms % 1000) * 1000 };
    setsockopt(fd, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof tv);
    setsockopt(fd, SOL_SOCKET, SO_SNDTIMEO, &tv, sizeof tv);
    if (fd < 0 || connect(fd, ai->ai_addr, ai->ai_addrlen) != 0) { freeaddrinfo(ai); if (fd >= 0) close(fd); return 4; }
    freeaddrinfo(ai);
    char *path = encode_path(slash ? slash : "/");
    size_t blen = body ? strlen(body) : 0;
    char *msg = malloc(strlen(path) + strlen(host) + strlen(headers) + blen + 256);
    int n = sprintf(msg, "%s %s HTTP/1.0\r\nHost: %s:%s\r\n%sContent-Length: %zu\r\nConnection: close\r\n\r\n",
                    method && *method ? method : "GET", path, host, port, headers, blen);
    if (blen) memcpy(msg + n, body, blen);
    ssize_t left = n + blen, off = 0;
    while (left > 0) { ssize_t w = send(fd, msg + off, left, 0); if (w <= 0) break; off += w; left -= w; }
    free(msg); free(path);
    size_t cap = 8192, len = 0;
    char *buf = malloc(cap);
    for (;;) {
        if (len + 4096 > cap) { cap *= 2; buf = realloc(buf, cap); }
        ssize_t r = recv(fd, buf + len, cap - len - 1, 0);
        if (r <= 0) break;
        len += r;
    }
    close(fd);
    buf[len] = 0;
    char *sep = strstr(buf, "\r\n\r\n");
    if (strncmp(buf, "HTTP/", 5) != 0 || !sep) { free(buf); return 5; }
    if (code) *code = atoi(strchr(buf, ' ') + 1);
    *out = strdup(sep + 4);
    free(buf);
    return 0;
}

int SendHttpRequest(const char *method, const char *url, const char *ctype, int timeout,
                    const char *body, char **out) {
    char hdr[512] = "";
    if (ctype && *ctype) snprintf(hdr, sizeof hdr, "Content-Type: %s\r\n", ctype);
    int64_t code;
    return do_request(method, url, hdr, body, timeout, &code, out);
}

void *CreateHttpRequest(const char *method, const char *url) {
    req_t *r = calloc(1, sizeof *r);
    r->method = dupstr(method); r->url = dupstr(url); r->headers = dupstr(""); r->body = dupstr("");
    return r;
}

int AppendHeaderField(void *h, const char *key, const char *val) {
    req_t *r = h;
    if (!r || !key) return 1;
    append(&r->headers, key); append(&r->headers, ": "); append(&r->headers, val ? val : ""); append(&r->headers, "\r\n");
    return 0;
}

/* A form field: appended to the body as key=value&... */
int AppendField(void *h, const char *key, const char *val) {
    req_t *r = h;
    if (!r || !key) return 1;
    if (*r->body) append(&r->body, "&");
    append(&r->body, key); append(&r->body, "="); append(&r->body, val ? val : "");
    return 0;
}

int SetBody(void *h, const char *body) {
    req_t *r = h;
    if (!r) return 1;
    free(r->body); r->body = dupstr(body);
    return 0;
}

int ExecuteRequest(void *h, int timeout, int64_t *code, char **res) {
    req_t *r = h;
    if (!r) { *res = strdup(""); return 1; }
    int rc = do_request(r->method, r->url, r->headers, r->body, timeout, code, res);
    if (!*res) *res = strdup("");
    free(r->method); free(r->url); free(r->headers); free(r->body); free(r);
    return rc;
}

int FreeMemory(void *p) { free(p); return 0; }
