<%@ Page Language="C#" %>
<!DOCTYPE html>
<html><head><title>Passwordstate</title></head><body><p>Passwordstate is in maintenance mode. Please try again later.</p></body></html>
