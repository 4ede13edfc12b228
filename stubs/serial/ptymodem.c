/* Stand-in for serial-port hardware: Mono's SerialPort sets the modem lines (DTR, RTS) when it opens
 * a port, which a pseudo-terminal refuses. Loaded with LD_PRELOAD, this lets those requests
 * (TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC) succeed on a pseudo-terminal; every other call is passed on.
 * Build: gcc -shared -fPIC -o build/serial/libptymodem.so stubs/serial/ptymodem.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, void *);
	va_list args;
	void *arg;
	int result;

	va_start(args, request);
	arg = va_arg(args, void *);
	va_end(args);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
	result = real_ioctl(fd, request, arg);
	if (result == -1 && (errno == ENOTTY || errno == EINVAL) &&
	    (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
		if (request == TIOCMGET)
			*(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
		errno = 0;
		return 0;
	}
	return result;
}
