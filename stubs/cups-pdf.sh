#!/bin/sh
# 打印机的设置 (不是替身): 启动 CUPS 的 cupsd, 加一台 Debian 的 cups-pdf 打印机 "PDF" 并设为
# 默认打印机。打印出来的 PDF 放在打印用户的 ~/PDF 里。需要 root。
set -e
lpstat -r >/dev/null 2>&1 || cupsd
for i in $(seq 1 30); do
    lpstat -r >/dev/null 2>&1 && break
    sleep 1
done
lpadmin -p PDF -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
lpstat -d
