/*
 * Stand-in for kernel32's private-profile (ini file) calls, for Mono on Linux.
 * GetPrivateProfileString / WritePrivateProfileString / GetPrivateProfileInt really read and
 * write ini files as Windows does: case-insensitive sections and keys, defaults, section and key
 * lists, creating the file and section on write, a NULL key deleting the section and a NULL value
 * deleting the key. Backslashes in paths become slashes, and each path part is matched without
 * regard to case when the exact name does not exist. Built into libkernel32.so and mapped to "kernel32" by stubs/build.sh.
 */
#include <ctype.h>
#include <dirent.h>
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <unistd.h>

#define MAXLINE 8192

/* Turns a Windows path into an existing Linux path where one matches (case-insensitive parts). */
static void fix_path(const char *in, char *out, size_t size)
{
    char tmp[4096];
    size_t n = 0;
    for (const char *p = in; *p && n < sizeof(tmp) - 1; p++) {
        char c = *p == '\\' ? '/' : *p;
        if (c == '/' && n > 0 && tmp[n - 1] == '/') continue;
        tmp[n++] = c;
    }
    tmp[n] = 0;
    struct stat st;
    if (stat(tmp, &st) == 0 || size < 2) { snprintf(out, size, "%s", tmp); return; }
    /* walk the parts, matching each one case-insensitively */
    char built[4096] = "";
    char *save = NULL, *part;
    int absolute = tmp[0] == '/';
    char copy[4096];
    snprintf(copy, sizeof(copy), "%s", tmp);
    if (absolute) strcpy(built, "/");
    for (part = strtok_r(copy, "/", &save); part; part = strtok_r(NULL, "/", &save)) {
        char dirname[4096], cand[4096];
        snprintf(dirname, sizeof(dirname), "%s", built[0] ? built : ".");
        snprintf(cand, sizeof(cand), "%s%s%s", built, (built[0] && built[strlen(built) - 1] != '/') ? "/" : "", part);
        if (stat(cand, &st) != 0) {
            DIR *d = opendir(dirname);
            if (d) {
                struct dirent *e;
                while ((e = readdir(d))) {
                    if (strcasecmp(e->d_name, part) == 0) {
                        snprintf(cand, sizeof(cand), "%s%s%s", built, (built[0] && built[strlen(built) - 1] != '/') ? "/" : "", e->d_name);
                        break;
                    }
                }
                closedir(d);
            }
        }
        snprintf(built, sizeof(built), "%s", cand);
    }
    snprintf(out, size, "%s", built);
}

static char *trim(char *s)
{
    while (*s && isspace((unsigned char)*s)) s++;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

/* Reads the whole file as lines. Returns the number of lines; *lines is malloc'ed. */
static int read_stream(FILE *f, char ***lines)
{
    *lines = NULL;
    int n = 0, cap = 0;
    char buf[MAXLINE];
    while (fgets(buf, sizeof(buf), f)) {
        size_t l = strlen(buf);
        while (l && (buf[l - 1] == '\n' || buf[l - 1] == '\r')) buf[--l] = 0;
        if (n == 0 && (unsigned char)buf[0] == 0xEF && (unsigned char)buf[1] == 0xBB && (unsigned char)buf[2] == 0xBF)
            memmove(buf, buf + 3, strlen(buf + 3) + 1);
        if (n == cap) { cap = cap ? cap * 2 : 32; *lines = realloc(*lines, cap * sizeof(char *)); }
        (*lines)[n++] = strdup(buf);
    }
    return n;
}

/* Reads the file under a shared lock, so that a writer in another process is never seen halfway. */
static int read_lines(const char *path, char ***lines)
{
    FILE *f = fopen(path, "rb");
    *lines = NULL;
    if (!f) return -1;
    flock(fileno(f), LOCK_SH);
    int n = read_stream(f, lines);
    flock(fileno(f), LOCK_UN);
    fclose(f);
    return n;
}

static void free_lines(char **lines, int n)
{
    for (int i = 0; i < n; i++) free(lines[i]);
    free(lines);
}

/* Section name of a "[name]" line, or NULL. Writes into out. */
static const char *section_of(const char *line, char *out, size_t size)
{
    char tmp[MAXLINE];
    snprintf(tmp, sizeof(tmp), "%s", line);
    char *t = trim(tmp);
    if (*t != '[') return NULL;
    char *e = strchr(t, ']');
    if (!e) return NULL;
    *e = 0;
    snprintf(out, size, "%s", trim(t + 1));
    return out;
}

/* Splits "key=value" into trimmed key and value; returns 0 if the line is not such a pair. */
static int key_of(const char *line, char *key, size_t ksize, char *val, size_t vsize)
{
    char tmp[MAXLINE];
    snprintf(tmp, sizeof(tmp), "%s", line);
    char *t = trim(tmp);
    if (*t == ';' || *t == '#' || *t == '[' || !*t) return 0;
    char *eq = strchr(t, '=');
    if (!eq) { snprintf(key, ksize, "%s", t); if (val) val[0] = 0; return 1; }
    *eq = 0;
    snprintf(key, ksize, "%s", trim(t));
    if (val) {
        char *v = trim(eq + 1);
        size_t l = strlen(v);
        if (l >= 2 && (v[0] == '"' || v[0] == '\'') && v[l - 1] == v[0]) { v[l - 1] = 0; v++; }
        snprintf(val, vsize, "%s", v);
    }
    return 1;
}

/* Copies a list of NUL-separated strings ending with a double NUL, Windows-style truncation. */
static int copy_list(char *buf, int size, const char *list, int len)
{
    if (size <= 0) return 0;
    if (size < 2) { buf[0] = 0; return 0; }
    if (len + 1 <= size) { memcpy(buf, list, len); buf[len] = 0; if (len == 0) buf[1] = 0; return len; }
    memcpy(buf, list, size - 2);
    buf[size - 2] = 0; buf[size - 1] = 0;
    return size - 2;
}

static int copy_value(char *buf, int size, const char *v)
{
    if (!buf || size <= 0) return 0;
    int l = (int)strlen(v);
    if (l >= size) l = size - 1;
    memcpy(buf, v, l);
    buf[l] = 0;
    return l;
}

int GetPrivateProfileString(const char *app, const char *key, const char *def, char *buf, int size, const char *file)
{
    char path[4096], **lines, sec[MAXLINE], k[MAXLINE], v[MAXLINE];
    char dbuf[MAXLINE];
    snprintf(dbuf, sizeof(dbuf), "%s", def ? def : "");
    char *d = dbuf + strlen(dbuf);
    while (d > dbuf && d[-1] == ' ') *--d = 0;
    fix_path(file ? file : "win.ini", path, sizeof(path));
    int n = read_lines(path, &lines);
    if (n < 0) return (app && key) ? copy_value(buf, size, dbuf) : copy_list(buf, size, "", 0);
    char *list = malloc(MAXLINE * 8);
    int len = 0, insec = 0, found = 0;
    for (int i = 0; i < n && !found; i++) {
        if (section_of(lines[i], sec, sizeof(sec))) {
            insec = app && strcasecmp(sec, app) == 0;
            if (!app && len + (int)strlen(sec) + 2 < MAXLINE * 8) { strcpy(list + len, sec); len += strlen(sec) + 1; }
            continue;
        }
        if (!app || !insec || !key_of(lines[i], k, sizeof(k), v, sizeof(v))) continue;
        if (!key) {
            if (len + (int)strlen(k) + 2 < MAXLINE * 8) { strcpy(list + len, k); len += strlen(k) + 1; }
        } else if (strcasecmp(k, key) == 0) {
            found = 1;
        }
    }
    free_lines(lines, n);
    int r;
    if (app && key) r = copy_value(buf, size, found ? v : dbuf);
    else r = copy_list(buf, size, list, len);
    free(list);
    return r;
}

unsigned int GetPrivateProfileInt(const char *app, const char *key, int def, const char *file)
{
    char buf[256];
    GetPrivateProfileString(app, key, "", buf, sizeof(buf), file);
    char *t = trim(buf);
    if (!*t) return (unsigned int)def;
    return (unsigned int)strtol(t, NULL, 0);
}

int WritePrivateProfileString(const char *app, const char *key, const char *val, const char *file)
{
    if (!app || !file) return 0;
    char path[4096], **lines, sec[MAXLINE], k[MAXLINE];
    fix_path(file, path, sizeof(path));
    /* read, change and rewrite under one exclusive lock */
    int fd = open(path, O_RDWR | O_CREAT, 0644);
    if (fd < 0) return 0;
    flock(fd, LOCK_EX);
    FILE *f = fdopen(fd, "r+b");
    int n = read_stream(f, &lines);
    rewind(f);
    if (ftruncate(fd, 0) != 0) { flock(fd, LOCK_UN); fclose(f); free_lines(lines, n); return 0; }
    int insec = 0, seen = 0, done = 0;
    for (int i = 0; i < n; i++) {
        if (section_of(lines[i], sec, sizeof(sec))) {
            if (insec && !done && key && val) { fprintf(f, "%s=%s\r\n", key, val); done = 1; }
            insec = strcasecmp(sec, app) == 0;
            if (insec) seen = 1;
            if (insec && !key) continue; /* section deleted */
            fprintf(f, "%s\r\n", lines[i]);
            continue;
        }
        if (insec) {
            if (!key) continue;
            if (key_of(lines[i], k, sizeof(k), NULL, 0) && strcasecmp(k, key) == 0) {
                if (val && !done) fprintf(f, "%s=%s\r\n", key, val);
                done = 1;
                continue;
            }
        }
        fprintf(f, "%s\r\n", lines[i]);
    }
    if (key && val && !done) {
        if (!seen) fprintf(f, "[%s]\r\n", app);
        fprintf(f, "%s=%s\r\n", key, val);
    }
    fflush(f);
    flock(fd, LOCK_UN);
    fclose(f);
    free_lines(lines, n);
    return 1;
}
