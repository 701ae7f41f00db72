/*
 * Stand-in for setupapi.dll, Windows' INF reader, which Linux has not. It has only the six
 * functions that src/ImportExport/Import.cs calls, with the signatures and the context struct of
 * src/ImportExport/SetupApi.cs, and reads the file for real. It is built into libsetupapi.so,
 * which Mono loads for DllImport("setupapi.dll"); strings come as UTF-8.
 *
 * [sections] are found case-insensitively. A line holds comma-separated fields: field 0 is the
 * text before an '=', the others count from 1. ';' starts a comment outside quotes; blanks around
 * a field are trimmed and its quotes removed; blank and comment lines are no lines.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define INVALID_HANDLE ((void *)-1)

typedef struct
{
    void *inf;
    void *currentInf;
    unsigned int section;
    unsigned int line;
} INFCONTEXT;

typedef struct
{
    char *key;
    int count;
    char **fields;
} Line;

typedef struct
{
    char *name;
    int count;
    Line *lines;
} Section;

typedef struct
{
    int count;
    Section *sections;
} Inf;

/* Copies raw[0..n), trimming the blanks around it and removing its quotes. */
static char *clean_field(const char *raw, size_t n)
{
    char *out = malloc(n + 1);
    size_t length = 0, kept = 0;
    int quoted = 0, started = 0;
    for (size_t i = 0; i < n; i++)
    {
        char c = raw[i];
        if (c == '"')
        {
            quoted = !quoted;
            started = 1;
            kept = length;
            continue;
        }
        if (!started && isspace((unsigned char)c))
            continue;
        started = 1;
        out[length++] = c;
        if (quoted || !isspace((unsigned char)c))
            kept = length;
    }
    out[kept] = 0;
    return out;
}

/* Splits a line into its key and fields; returns 0 for a blank or comment line. */
static int parse_line(const char *text, Line *line)
{
    const char *p = text, *start = text;
    int quoted = 0;
    while (isspace((unsigned char)*p))
        p++;
    if (*p == 0 || *p == ';')
        return 0;
    line->key = NULL;
    line->count = 0;
    line->fields = NULL;
    for (p = text;; p++)
    {
        char c = *p;
        int end = c == 0 || (!quoted && c == ';');
        int isKey = !quoted && c == '=' && line->key == NULL && line->count == 0;
        if (c == '"')
            quoted = !quoted;
        if (end || isKey || (!quoted && c == ','))
        {
            char *field = clean_field(start, p - start);
            if (isKey)
            {
                line->key = field;
            }
            else
            {
                line->fields = realloc(line->fields, (line->count + 1) * sizeof(char *));
                line->fields[line->count++] = field;
            }
            start = p + 1;
            if (end)
                return 1;
        }
    }
}

static Section *find_section(Inf *inf, const char *name)
{
    for (int s = 0; s < inf->count; s++)
        if (strcasecmp(inf->sections[s].name, name) == 0)
            return &inf->sections[s];
    return NULL;
}

static const char *get_field(const INFCONTEXT *context, int index)
{
    Inf *inf = context->currentInf;
    Line *line = &inf->sections[context->section].lines[context->line];
    if (index == 0)
        return line->key;
    return index > 0 && index <= line->count ? line->fields[index - 1] : NULL;
}

void *SetupOpenInfFileW(const char *fileName, const char *infClass, int style, unsigned int *errorLine)
{
    FILE *file = fopen(fileName, "rb");
    if (file == NULL)
        return INVALID_HANDLE;
    fseek(file, 0, SEEK_END);
    long size = ftell(file);
    fseek(file, 0, SEEK_SET);
    char *text = malloc(size + 1);
    size = (long)fread(text, 1, size, file);
    text[size] = 0;
    fclose(file);

    Inf *inf = calloc(1, sizeof(Inf));
    Section *section = NULL;
    char *next = strncmp(text, "\xEF\xBB\xBF", 3) == 0 ? text + 3 : text;
    while (next != NULL)
    {
        char *current = next;
        next = strchr(current, '\n');
        if (next != NULL)
            *next++ = 0;
        current[strcspn(current, "\r")] = 0;

        char *p = current;
        while (isspace((unsigned char)*p))
            p++;
        if (*p == '[')
        {
            char *name = clean_field(p + 1, strcspn(p + 1, "]"));
            section = find_section(inf, name);
            if (section == NULL)
            {
                inf->sections = realloc(inf->sections, (inf->count + 1) * sizeof(Section));
                section = &inf->sections[inf->count++];
                section->name = name;
                section->count = 0;
                section->lines = NULL;
            }
            else
            {
                free(name);
            }
            continue;
        }

        Line line;
        if (section != NULL && parse_line(current, &line))
        {
            section->lines = realloc(section->lines, (section->count + 1) * sizeof(Line));
            section->lines[section->count++] = line;
        }
    }
    free(text);
    if (errorLine != NULL)
        *errorLine = 0;
    return inf;
}

void SetupCloseInfFile(void *handle)
{
    Inf *inf = handle;
    if (inf == NULL || handle == INVALID_HANDLE)
        return;
    for (int s = 0; s < inf->count; s++)
    {
        for (int l = 0; l < inf->sections[s].count; l++)
        {
            Line *line = &inf->sections[s].lines[l];
            for (int f = 0; f < line->count; f++)
                free(line->fields[f]);
            free(line->fields);
            free(line->key);
        }
        free(inf->sections[s].lines);
        free(inf->sections[s].name);
    }
    free(inf->sections);
    free(inf);
}

/* Finds the first line of the section, or its first line with the given key. */
int SetupFindFirstLine(void *handle, const char *sectionName, const char *key, INFCONTEXT *context)
{
    Inf *inf = handle;
    if (inf == NULL || handle == INVALID_HANDLE)
        return 0;
    Section *section = find_section(inf, sectionName);
    if (section == NULL)
        return 0;
    for (int l = 0; l < section->count; l++)
    {
        if (key == NULL || (section->lines[l].key != NULL && strcasecmp(section->lines[l].key, key) == 0))
        {
            context->inf = inf;
            context->currentInf = inf;
            context->section = (unsigned int)(section - inf->sections);
            context->line = (unsigned int)l;
            return 1;
        }
    }
    return 0;
}

/* The caller passes the same variable as input and output, so the input is read first. */
int SetupFindNextLine(const INFCONTEXT *inContext, INFCONTEXT *outContext)
{
    INFCONTEXT context = *inContext;
    Inf *inf = context.currentInf;
    if (context.line + 1 >= (unsigned int)inf->sections[context.section].count)
        return 0;
    context.line++;
    *outContext = context;
    return 1;
}

/* Sets the size the field needs, terminating null included; fails on a short buffer. */
int SetupGetStringField(INFCONTEXT *context, int index, char *buffer, int bufferSize, unsigned int *requiredSize)
{
    const char *field = get_field(context, index);
    if (field == NULL)
        return 0;
    size_t needed = strlen(field) + 1;
    if (requiredSize != NULL)
        *requiredSize = (unsigned int)needed;
    if (buffer == NULL || (size_t)bufferSize < needed)
        return 0;
    memcpy(buffer, field, needed);
    return 1;
}

/* Takes decimal or 0x hex, and fails on other text. */
int SetupGetIntField(INFCONTEXT *context, int index, int *value)
{
    const char *field = get_field(context, index);
    char *end;
    long long number;
    if (field == NULL)
        return 0;
    if (field[0] == '0' && (field[1] == 'x' || field[1] == 'X'))
    {
        if (!isxdigit((unsigned char)field[2]))
            return 0;
        number = (long long)strtoull(field + 2, &end, 16);
    }
    else
    {
        if (!isdigit((unsigned char)field[field[0] == '-']))
            return 0;
        number = strtoll(field, &end, 10);
    }
    if (*end != 0)
        return 0;
    *value = (int)number;
    return 1;
}
